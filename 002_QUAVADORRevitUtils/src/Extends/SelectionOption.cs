/*
 * Bit flags over a ulong, so selection scopes and element categories can be combined with bitwise
 * OR into one value.
 */
using System;

namespace QUAVADOR.RevitUtils.Extends
{
    /// <summary>
    ///     用户选择的范围类型
    /// </summary>
    [Flags]
    public enum SelectionOption : ulong
    {
        /// <summary>
        ///     主体
        /// </summary>
        Primary = 0x01,

        /// <summary>
        ///     支撑
        /// </summary>
        Secondary = 0x02,

        /// <summary>
        ///     其他
        /// </summary>
        Inverse = 0x04,

        /// <summary>
        /// From here each member takes the next single bit, so a combination such as Column | Beam
        /// (0x08 | 0x20 = 0x28) stays distinct from every single member.
        /// </summary>
        Column = 0x08,

        StColumn = 0x10,

        Beam = 0x20,

        Door = 0x40,

        Window = 0x80,

        Foundation = 0x100,

        Brace = 0x200,

        StructuralFraming = 0x400,

        Wall = 0x800,

        Floor = 0x1000
    }
}
