/*
 * Kinds of editor items, numbered 0 to 7 in order, each carrying a Description attribute with a
 * display label. Text is 0, so an unset field of this type reads as Text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace QUAVADOR.DotNetUtils.WinForms
{
    //
    // 摘要:
    //     相关联内容的数据类型.
    [Flags]
    public enum MEItemDataTypes
    {
        [Description("文本")]
        Text = 0x00,
        [Description("数值(通过‘数值类型’控制值的类型)")]
        Number = 0x01,
        [Description("数值(微调按钮)")]
        NumUpDown = 0x02,
        [Description("下拉列表(文本)")]
        List = 0x03,
        [Description("下拉列表(数值)")]
        ListNumber = 0x04,
        [Description("日期(包含日期和时间)")]
        DateTime = 0x05,
        [Description("勾选框")]
        Check = 0x06,
        [Description("文本编辑框(带查找源的编辑框，支持客户端自己给定的数据源和服务器数据源)")]
        TextSelect = 0x07
    }
}
