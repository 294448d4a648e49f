/*
 * Bit flags X, Y and Z that combine to pick any subset of the three axes, for example X | Z = 5.
 */
using System;

namespace QUAVADOR.RevitUtils
{
    [Flags]
    public enum XyzOptions : uint
    {
        X = 1,
        Y = 2,
        Z = 4
    }
}
