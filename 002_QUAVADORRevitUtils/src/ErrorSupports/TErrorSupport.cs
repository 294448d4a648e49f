using System;
using System.Drawing;
using System.Windows.Forms;
using QUAVADOR.DotNetUtils.WinForms;

namespace QUAVADOR.RevitUtils.ErrorSupports
{
    /// <summary>
    /// Error form: the message with its grade as the title, the exception's details below it and
    /// an OK button that closes the form with DialogResult.OK.
    /// </summary>
    public class TErrorSupport : TForm
    {
        public TErrorSupport(ErrorGrades grade, string strMessage, Exception ex)
        {
            Text = grade == ErrorGrades.Information ? "信息" : grade == ErrorGrades.Warning ? "警告" : "错误";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(480, 320);

            var text = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Both,
                WordWrap = true,
                Dock = DockStyle.Fill,
                // Without a message the exception's own message leads.
                Text = string.IsNullOrEmpty(strMessage) && ex != null ? ex.Message : strMessage
            };
            if (ex != null)
            {
                text.Text += Environment.NewLine + Environment.NewLine + ex;
            }

            var ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var bottom = new Panel { Dock = DockStyle.Bottom, Height = 30, Padding = new Padding(4) };
            bottom.Controls.Add(ok);
            Controls.Add(text);
            Controls.Add(bottom);
            AcceptButton = ok;
            CancelButton = ok;
        }

        public TErrorSupport(string strMessage, Exception ex)
            : this(ErrorGrades.Error, strMessage, ex)
        {
        }
    }
}
