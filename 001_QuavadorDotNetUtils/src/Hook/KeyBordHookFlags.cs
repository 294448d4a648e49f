/*
 * Each member is a distinct bit, so they combine with OR; for example, 3 means Keybord and Mouse.
 */
using System;

namespace QUAVADOR.DotNetUtils.Hook
{
    [Flags]
    public enum KeyBordHookFlags
    {
        Keybord = 1,
        Mouse = 2,
        WinMsg = 4
    }
}
