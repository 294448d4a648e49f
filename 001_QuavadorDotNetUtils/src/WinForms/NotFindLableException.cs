/*
 * Thrown by MultiEditor's value getters when no row has the requested label; the label is kept in
 * Lable.
 */
using System;

namespace QUAVADOR.DotNetUtils.WinForms
{
    /// <summary>
    /// 编辑器中找不到指定标签异常
    /// </summary>
    public class NotFindLableException : Exception
    {
        public NotFindLableException(string strLable)
            : base(strLable + "未找到")
        {
            this.Lable = strLable;
        }
        /// <summary>
        /// 指定的标签名
        /// </summary>
        public string Lable { get; private set; }
    }
}
