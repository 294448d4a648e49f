/*
 * Value types for editor content, where Boolean is 0 and therefore the default value.
 */
using System;

namespace QUAVADOR.DotNetUtils.WinForms
{
    //
    // 摘要:
    //     相关联内容的数据类型.
    [Flags]
    public enum MEDataTypes
    {
        Boolean = 0x00,
        DateTime = 0x01,
        String = 0x02,
        Integer = 0x03,
        Double = 0x04,
    }
}
