/*
 * Contract for an object that raises SelectChanged, which carries only a standard EventArgs.
 */
using System;

namespace QUAVADOR.RevitUtils
{
    public interface IAllowSendCmd
    {
        /// <summary>
        /// 选择变改变
        /// </summary>
        event EventHandler SelectChanged;
    }
}
