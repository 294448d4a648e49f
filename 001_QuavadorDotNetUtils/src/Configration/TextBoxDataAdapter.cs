/*
 * Saves a ColorTextBoxControl's text together with its background colour as a one-entry
 * Dictionary<string, Color> and restores both from such a dictionary. FormDataProvide registers it
 * by default and also calls it directly for ColorTextBoxControl.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QUAVADOR.DotNetUtils.Configration
{
    /// <summary>
    /// 描述:TextBoxControl控件值的存取
    /// </summary>
    public class TextBoxDataAdapter : IControlDataAdapter
    {
        #region Privates

        /// <summary>
        /// FormDataProvide matches registered adapters on this exact type, so subclasses of
        /// ColorTextBoxControl are not picked up through registration.
        /// </summary>
        private static readonly Type __ControlType = typeof(ColorTextBoxControl);

        #endregion

        #region Interfaces

        /// <summary>
        /// 返回类型
        /// </summary>
        /// <param name="control">控件</param>
        public virtual object GetCtrlData(Control control)
        {
            if (control == null) throw new ArgumentNullException();
            if (!(control is ColorTextBoxControl)) throw new InvalidOperationException();
            var textBox = control as ColorTextBoxControl;

            // Text is the key and BackColor the value, e.g. a single entry "abc" mapped to White.
            var dic = new Dictionary<string, Color>();
            dic.Add(textBox.Text, textBox.BackColor);
            return dic;
        }

        /// <summary>
        /// 设置控件值
        /// </summary>
        /// <param name="control">控件</param>
        /// <param name="value">值</param>
        public virtual bool SetCtrlData(Control control, object value)
        {
            if (control == null) throw new ArgumentNullException();
            if (!(control is ColorTextBoxControl)) throw new InvalidOperationException();
            var textBox = control as ColorTextBoxControl;
            // A value of any other type leaves dic null, and the Count check throws
            // NullReferenceException. An empty dictionary changes nothing and still returns true.
            var dic = value as Dictionary<string, Color>;
            if (dic.Count > 0)
            {
                // With several entries each one is applied in turn, so the last entry's text and
                // colour remain.
                foreach (var kv in dic)
                {
                    textBox.Text = kv.Key;
                    textBox.BackColor = kv.Value;
                }
            }
            return true;
        }

        /// <summary>
        /// 返回绑定类型
        /// </summary>
        public virtual Type ControlType
        {
            get
            {
                return __ControlType;
            }
        }

        #endregion
    }
}
