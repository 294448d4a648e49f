/*
 * Reads and writes a ComboBox's value as text for configuration binding. Reading returns the
 * selected item for DropDownList boxes, and otherwise the edit text followed by every item, joined
 * with commas. Writing reduces the value to the first piece split on commas. It then selects a
 * matching item, first by KeyValueEntity.Value and then by text. Failing that, it sets the edit
 * text unless the box is a DropDownList.
 */
namespace QUAVADOR.DotNetUtils.Configration
{
    #region

    using System;
    using System.Linq;
    using QUAVADOR.DotNetUtils.Extend;
    using System.Windows.Forms;

    #endregion

    /// <summary>
    ///     组合控件
    /// </summary>
    public class ComboBoxDataAdapter : IControlDataAdapter
    {
        private static readonly Type __ControlType = typeof (ComboBox);

        public virtual object GetCtrlData(Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException();
            }
            if (!(control is ComboBox))
            {
                throw new InvalidOperationException();
            }
            var box = control as ComboBox;
            // A DropDownList can't hold free text, so only the selection counts, and no selection
            // gives an empty string.
            if (box.DropDownStyle == ComboBoxStyle.DropDownList)
            {
                return box.SelectedItem == null ? string.Empty : box.SelectedItem.ToString();
            }
            // Example: text "b" with items "a" and "b" yields "b,a,b".
            string strValue = box.Text;
            for (int i = 0; i < box.Items.Count; i++)
            {
                strValue += "," + box.Items[i];
            }
            return strValue;
        }

        public virtual bool SetCtrlData(Control control, object value)
        {
            if (control == null)
            {
                throw new ArgumentNullException();
            }
            if (!(control is ComboBox))
            {
                throw new InvalidOperationException();
            }
            var box = control as ComboBox;
            if (box.Items.Count > 0)
            {
                // Taking the first piece lets output such as "b,a,b" from GetCtrlData select "b"
                // again.
                value = value == null ? null : value.ToString().SplitRemoveEmpty(",").FirstOrDefault();
                // Only the first item's type decides whether to try the Value match.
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
                // This is also reached when no KeyValueEntity matched by Value.
                foreach (object item in box.Items)
                {
                    if (item != null && value != null && item.ToString() == value.ToString())
                    {
                        box.SelectedItem = item;
                        return true;
                    }
                }
            }

            // With no match, a DropDownList can't show arbitrary text, so the selection is left
            // unchanged.
            if (box.DropDownStyle == ComboBoxStyle.DropDownList)
            {
                return false;
            }

            // With no items, the full unsplit value becomes the text.
            box.Text = value == null ? string.Empty : value.ToString();
            return true;
        }

        public virtual Type ControlType
        {
            get { return __ControlType; }
        }
    }
}
