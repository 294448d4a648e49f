/*
 * Shows messages and errors to the Revit user and writes exceptions to the log. Infomation picks a
 * dialog by message size: short text goes into a Revit TaskDialog and long text into the
 * TErrorSupport form. Show sends exceptions to the log in debug mode, to Infomation for
 * ShowInfoStringException, or to the error form otherwise. Both forms are owned by the Revit main
 * window. Each dialog result is mapped to Ok or Close.
 */
using System;
using System.Linq;
using System.Text;
using Autodesk.Revit.UI;
using QUAVADOR.DotNetUtils;
using QUAVADOR.DotNetUtils.Others;
using QUAVADOR.RevitUtils.ErrorSupports;
using QUAVADOR.RevitUtils.Extends;
using QUAVADOR.RevitUtils.WinForm;
using System.Windows.Forms;

namespace QUAVADOR.RevitUtils
{
    /// <summary>
    /// 消息展示
    /// </summary>
    public class MessageShow : MessageShowBase
    {
        /// <summary>
        /// Infomations the specified string message.
        /// </summary>
        /// <param name="strMessage">The string message.</param>
        /// <returns>TaskDialogResult.</returns>
        public new static TaskDialogResult Infomation(string strMessage)
        {
            // A null message throws here. Messages of 80 characters or more skip the TaskDialog
            // and go to the error form below.
            if (strMessage.Length < 80)
            {
                // Text that already has line breaks is shown as it is, without wrapping.
                if (!strMessage.Contains(System.Environment.NewLine))
                {
                    StringBuilder builder = new StringBuilder();
                    for (int i = 0; i < strMessage.Length; i++)
                    {
                        builder.Append(strMessage[i]);
                        // A line break is added after every 37th character (indices 36, 73). A
                        // 50-character message becomes lines of 37 and 13.
                        if (i % 37 == 36)
                        {
                            builder.Append(System.Environment.NewLine);
                        }
                    }
                    strMessage = builder.ToString();
                }
                string strTitle = "示例软件";

                // TitleAutoPrefix is turned off so the title shows exactly as given.
                var taskDialog = new TaskDialog(strTitle)
                {
                    TitleAutoPrefix = false,
                    MainContent = strMessage
                };
                return taskDialog.Show();
            }

            // The form is shown modally over the Revit main window. Any result other than OK is
            // reported as Close.
            var window = new Win32WindowImpl(RevitProcess.GetMainWindowHandle());
            var frm = new TErrorSupport((ErrorGrades.Information), strMessage, null);
            if (frm.ShowDialog(window) == System.Windows.Forms.DialogResult.OK)
            {
                return TaskDialogResult.Ok;
            }
            return TaskDialogResult.Close;
        }

        /// <summary>
        /// Gives a yes or no answer to a question
        /// </summary>
        /// <param name="strText">Actual question being asked</param>
        /// <returns>True if Yes, else False.</returns>
        public new static bool Question(string strText)
        {
            return MessageShowBase.Question(strText);
        }


        /// <summary>
        /// Shows the specified ex.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <param name="blnDebug">if set to <c>true</c> [BLN debug].</param>
        /// <param name="strMessage">The string message.</param>
        /// <returns>TaskDialogResult.</returns>
        public static TaskDialogResult Show(Exception ex, bool blnDebug = false, string strMessage = "")
        {
            // In debug mode nothing is shown. The exception is only logged, and Ok is returned.
            if (blnDebug)
            {
                Write(ex);
                return TaskDialogResult.Ok;
            }
            // This exception type carries text meant for the user, so only its message is shown,
            // using the same size rules as plain messages.
            if (ex is ShowInfoStringException)
            {
                return Infomation(ex.Message);
            }
            var window = new Win32WindowImpl(RevitProcess.GetMainWindowHandle());
            var frm = new TErrorSupport(strMessage, ex);
            if (frm.ShowDialog(window) == System.Windows.Forms.DialogResult.OK)
            {
                return TaskDialogResult.Ok;
            }
            return TaskDialogResult.Close;


        }

        /// <summary>
        /// Writes the specified ex.
        /// </summary>
        /// <param name="ex">The ex.</param>
        public static new void Write(Exception ex)
        {
            // A null exception is ignored. Each entry starts with a new key from CreateGuidKey,
            // followed by the full ex.ToString() text.
            if (ex != null)
                SystemLogger.Default.WriterAsyn(PubMethod.CreateGuidKey() + System.Environment.NewLine + ex.ToString() + System.Environment.NewLine);
        }
    }

}
