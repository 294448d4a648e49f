using System;
using System.Windows.Forms;

namespace QUAVADOR.DotNetUtils.Others
{
    /// <summary>
    /// 消息展示（WinForms 消息框），异常写入日志
    /// </summary>
    public class MessageShowBase
    {
        protected const string Caption = "示例软件";

        public static DialogResult Infomation(string strMessage)
        {
            return MessageBox.Show(strMessage, Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 是否问题：选“是”返回 true
        /// </summary>
        public static bool Question(string strText)
        {
            return MessageBox.Show(strText, Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// 记录并显示异常
        /// </summary>
        public static DialogResult Show(Exception ex)
        {
            Write(ex);
            return MessageBox.Show(ex.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void Write(Exception ex)
        {
            if (ex != null)
            {
                SystemLogger.Default.Write(ex.ToString());
            }
        }
    }
}
