/*
 * A keystroke filter for text boxes and combo boxes. It accepts a key only if the text it would
 * produce still reads as a number, or a lone minus sign, within the bound on its side of zero. The
 * public overloads bind the control to one shared static TextControl that reads text and selection
 * the same way for both control types. The private overload builds the prospective text, inserting
 * at the caret or replacing the selection. It then sets e.Handled to reject the key, with range
 * checks delegated to ValidateMaxMinValue.
 */
using System;
using System.Windows.Forms;

namespace QUAVADOR.DotNetUtils.WinForms
{
    public class NumbericValidate
    {
        /// <summary>
        /// Admits digits, minus and dot in any position; whether their placement is valid is left
        /// to the later parse.
        /// </summary>
        private static bool IsNumberChar(char ch)
        {
            switch (ch)
            {
                case '-':
                case '.':
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Ons the key press.
        /// </summary>
        /// <param name="comboBox">The combo box.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
        /// <param name="minValue">The min value.</param>
        /// <param name="maxValue">The max value.</param>
        public static void OnKeyPress(ComboBox comboBox, KeyPressEventArgs e, double? minValue, double? maxValue)
        {
            // The combo box and text box overloads differ only in which control TextControl wraps.
            OnKeyPress(TextControl.GetDefault(comboBox), e, minValue, maxValue);
        }

        /// <summary>
        /// Ons the key press.
        /// </summary>
        /// <param name="txtBox">The text box.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
        /// <param name="minValue">The min value.</param>
        /// <param name="maxValue">The max value.</param>
        public static void OnKeyPress(TextBox txtBox, KeyPressEventArgs e, double? minValue, double? maxValue)
        {
            OnKeyPress(TextControl.GetDefault(txtBox), e, minValue, maxValue);
        }

        /// <summary>
        /// Sets e.Handled to reject a keystroke whose resulting text would not be a number, or a
        /// number past the bound on its side of zero.
        /// Backspace (char 8) always passes, and any other non-number character is always rejected.
        /// </summary>
        private static void OnKeyPress(TextControl txtBox, KeyPressEventArgs e, double? minValue, double? maxValue)
        {
            // Deletion skips every check, so backspace can leave partial or out-of-range text.
            if (e.KeyChar == (char)8)
            {
                e.Handled = false;
            }
            else if (!IsNumberChar(e.KeyChar))
            {
                e.Handled = true;
            }
            else if (txtBox.SelectionLength <= 0)//选中的长度
            {
                // With text "12", the caret at 1 and the key '5', the prospective text is "152".
                var strResult = txtBox.Text.Insert(txtBox.SelectionStart, e.KeyChar.ToString());//新的字符串
                // A leading dot is refused, so typing '.' into an empty box is rejected.
                if (strResult.StartsWith("."))
                {
                    e.Handled = true;
                }
                else if (strResult.StartsWith("0") && strResult.Length > 1 && strResult[1] != '.')
                {
                    e.Handled = true;
                }
                else
                {
                    Double v = 0;
                    // A lone "-" is let through so a negative number can be started. After a
                    // failed parse v is 0, so no bound applies.
                    if (!Double.TryParse(strResult, out v) && strResult != "-")
                    {
                        e.Handled = true;
                    }
                    // Only the bound on the value's side of zero is checked, since more digits move
                    // a value away from zero: with a minimum of 10, "5" may still become "50". The
                    // controls clamp to both bounds when they lose focus.
                    ValidateMaxMinValue(v < 0 ? minValue : null, v > 0 ? maxValue : null, e, v);
                }
            }
            else
            {

                // Selection branch: with "1234", start 1 and length 2, typing '9' gives "1" + "9"
                // + "4" = "194".
                var strOldText = txtBox.Text;
                var strStart = strOldText.Substring(0, txtBox.SelectionStart);
                var strNewChar = e.KeyChar.ToString();
                var strEnd = string.Empty;

                int index = txtBox.SelectionStart + txtBox.SelectionLength;
                // When the selection runs to the end of the text, index equals the length and the
                // tail stays empty.
                if (index < strOldText.Length)
                {
                    strEnd = strOldText.Substring(index);
                }

                strOldText = strStart + strNewChar + strEnd;

                Double v = 0;
                // Unlike the caret branch, leading '.' and leading '0' are not checked here; only
                // parsing decides.
                if (!Double.TryParse(strOldText, out v) && strOldText != "-")
                {
                    e.Handled = true;
                }
                ValidateMaxMinValue(v < 0 ? minValue : null, v > 0 ? maxValue : null, e, v);
            }
        }

        /// <summary>
        /// Adapter giving one surface for Text and selection over either a TextBox or a ComboBox.
        /// </summary>
        private class TextControl
        {
            /// <summary>
            /// One shared instance, rebound by each GetDefault call, so any reference held earlier
            /// follows the most recently bound control.
            /// </summary>
            private static TextControl _Default;
            private ComboBox comboBox;
            private TextBox txtBox;

            public static TextControl GetDefault(Control ctrl)
            {
                if (_Default == null)
                {
                    _Default = new TextControl();
                }
                if (ctrl is TextBox)
                {
                    _Default.txtBox = ctrl as TextBox;
                    _Default.comboBox = null;
                }
                else
                {
                    if (!(ctrl is ComboBox))
                    {
                        // Only TextBox and ComboBox are accepted; the public overloads pass
                        // nothing else.
                        throw new InvalidOperationException();
                    }
                    _Default.txtBox = null;
                    _Default.comboBox = ctrl as ComboBox;
                }
                return _Default;
            }

            public int SelectionLength
            {
                get
                {
                    if (txtBox != null)
                    {
                        return txtBox.SelectionLength;
                    }
                    if (comboBox == null)
                    {
                        throw new InvalidOperationException();
                    }
                    return comboBox.SelectionLength;
                }
            }

            public int SelectionStart
            {
                get
                {
                    if (txtBox != null)
                    {
                        return txtBox.SelectionStart;
                    }
                    if (comboBox == null)
                    {
                        throw new InvalidOperationException();
                    }
                    return comboBox.SelectionStart;
                }
            }

            public string Text
            {
                get
                {
                    if (txtBox != null)
                    {
                        return txtBox.Text;
                    }
                    if (comboBox == null)
                    {
                        throw new InvalidOperationException();
                    }
                    return comboBox.Text;
                }
                set
                {
                    if (txtBox != null)
                    {
                        txtBox.Text = value;
                    }
                    else if (comboBox != null)
                    {
                        comboBox.Text = value;
                    }
                }
            }
        }

        #region MaxMinValue

        /// <summary>
        /// This method only ever sets Handled to true, so a rejection made earlier is never undone.
        /// With a maximum of 100, v = 150 is rejected.
        /// </summary>
        private static void ValidateMaxMinValue(double? minValue, double? maxValue, KeyPressEventArgs e, double v)
        {
            if (maxValue.HasValue && v > maxValue.Value)
            {
                e.Handled = true;
            }
            if (minValue.HasValue && v < minValue.Value)
            {
                e.Handled = true;
            }
        }


        #endregion
    }
}
