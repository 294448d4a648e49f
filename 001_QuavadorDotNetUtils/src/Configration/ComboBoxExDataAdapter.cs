/*
 * Reads and writes the value of a ComboBoxEx for the control-data adapter scheme. Reads return the
 * selected item's text or the typed text. Writes try to select a matching item and, where the
 * style allows it, fall back to setting free text.
 */
namespace QUAVADOR.DotNetUtils.Configration
{
    #region

    using System;
    using System.Windows.Forms;
    using QUAVADOR.DotNetUtils.WinForms;

    #endregion

    /// <summary>
    ///     ComboBoxEx
    /// </summary>
    public class ComboBoxExDataAdapter : ComboBoxDataAdapter
    {
        private static readonly Type __ControlType = typeof (ComboBoxEx);

        public override object GetCtrlData(Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException();
            }
            if (!(control is ComboBoxEx))
            {
                throw new InvalidOperationException();
            }
            var box = control as ComboBoxEx;
            // In DropDownList mode the value must be one of the items, so the selected item's text
            // is used (empty when nothing is selected). Other modes return whatever was typed,
            // trimmed.
            if (box.DropDownStyle == ComboBoxStyle.DropDownList)
            {
                return box.SelectedItem == null ? string.Empty : box.SelectedItem.ToString();
            }
            return box.Text.Trim();
        }

        public override bool SetCtrlData(Control control, object value)
        {
            if (control == null)
            {
                throw new ArgumentNullException();
            }
            if (!(control is ComboBoxEx))
            {
                throw new InvalidOperationException();
            }
            var box = control as ComboBoxEx;
            if (box.Items.Count > 0)
            {
                // Only the first item's type decides whether matching by KeyValueEntity.Value is
                // tried. For example, a stored "3" selects the entry whose Value is "3" even when
                // its display text differs.
                if (box.Items[0].GetType() == typeof (KeyValueEntity))
                {
                    foreach (object item in box.Items)
                    {
                        var pair = item as KeyValueEntity;
                        if (value != null && pair.Value == value.ToString())
                        {
                            box.SelectedItem = pair;
                            return true;
                        }
                    }
                }
                // This is the fallback match on display text. A null value never matches here.
                foreach (object item in box.Items)
                {
                    if (item != null && value != null && item.ToString() == value.ToString())
                    {
                        box.SelectedItem = item;
                        return true;
                    }
                }
            }

            // No item matched. A DropDownList cannot show free text, so the method returns false
            // and leaves the selection as it was.
            if (box.DropDownStyle == ComboBoxStyle.DropDownList)
            {
                return false;
            }

            // Editable styles take the value as text, and a null value clears the text.
            box.Text = value == null ? string.Empty : value.ToString();
            return true;
        }

        public override Type ControlType
        {
            get { return __ControlType; }
        }
    }
}
