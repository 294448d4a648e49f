/*
 * Stores a PictureBox's image as the output of SerializerByBinary.SerializeObject and restores it
 * by deserializing the value's string form. It is not among FormDataProvide's default adapters, so
 * it is used there only once registered, and then only for controls whose type is exactly
 * PictureBox.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QUAVADOR.DotNetUtils.Serializer;

namespace QUAVADOR.DotNetUtils.Configration
{
    /// <summary>
    /// 描述:PictureBox控件值的存取
    /// </summary>
    public class PictureBoxDataAdapter : IControlDataAdapter
    {
        #region IControlDataAdapter 成员
        /// <summary>
        /// 返回类型
        /// </summary>
        /// <param name="control">控件</param>
        public object GetCtrlData(Control control)
        {
            if (control == null) throw new ArgumentNullException();
            if (!(control is PictureBox)) throw new InvalidOperationException();
            var picBox = control as PictureBox;
            // An empty PictureBox gives null instead of serialized data.
            if (picBox.Image == null) return null;
            return SerializerByBinary.SerializeObject(picBox.Image);
        }

        /// <summary>
        /// 设置控件值
        /// </summary>
        /// <param name="control">控件</param>
        /// <param name="value">值</param>
        public bool SetCtrlData(Control control, object value)
        {
            if (control == null) throw new ArgumentNullException();
            if (!(control is PictureBox)) throw new InvalidOperationException();
            PictureBox picBox = control as PictureBox;
            // A null value keeps the current image and returns false; a deserialized result that
            // is not an Image sets Image to null through the as-cast.
            if (value == null) return false;
            string imgValue = value.ToString();
            picBox.Image = SerializerByBinary.DeSerializeObject(imgValue) as Image;
            return true;
        }

        /// <summary>
        /// 返回绑定类型
        /// </summary>
        public Type ControlType
        {
            get
            {
                return __ControlType;
            }
        }

        #endregion

        #region Privates

        /// <summary>
        /// 返回绑定类型
        /// </summary>
        private static readonly Type __ControlType = typeof(PictureBox);

        #endregion
    }
}
