/*
 * Reads and writes the value of one kind of Windows Forms control, named by ControlType.
 */
using System;
using System.Windows.Forms;

namespace QUAVADOR.DotNetUtils.Configration
{
    /// <summary>
    /// 控件数据设置器
    /// </summary>
    public interface IControlDataAdapter
    {
        Object GetCtrlData(Control control);

        bool SetCtrlData(Control control, Object value);

        Type ControlType { get; }
    }
}
