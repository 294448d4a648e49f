/*
 * TextBox for numeric entry. It filters keystrokes through NumbericValidate with the configured
 * MinValue and MaxValue, and clamps the parsed text into that range when focus is lost. By
 * intercepting window messages it can block the context menu and accept only digit-only pastes.
 * Value parses the trimmed text as a double. Focus selects all text, and while Isreadonly is true,
 * Enter is sent on as a Tab.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace QUAVADOR.DotNetUtils.WinForms
{
    /// <summary>
    /// 数值输入框
    /// </summary>
    public class NumericTextBox : System.Windows.Forms.TextBox
    {
        /// <summary>
        /// Standard Win32 message identifiers for the context menu and paste, matched in WndProc.
        /// </summary>
        private const int WM_CONTEXTMENU = 0x007B;
        private const int WM_PASTE = 0x0302;

        public delegate void InputNumberTextBoxEvent();
        /// <summary>
        /// Raised from WndProc after a paste passes the checks, before the base TextBox inserts the
        /// text.
        /// </summary>
        public event InputNumberTextBoxEvent PasteEvent;
        #region 字段_右键菜单开关
        private Boolean _EnContextMenu = true;
        #endregion

        #region 字段_是否允许粘贴
        private Boolean _EnPaste = true;
        #endregion

        #region 字段_是否整数
        private bool _isintegral;
        #endregion

        #region 字段_是否负数
        bool _isnegativenumber;
        #endregion

        #region 字段是否只读
        /// <summary>
        /// Defaults to true, so Enter-to-Tab is on until turned off; only OnKeyDown reads it.
        /// </summary>
        private bool _isreadonly = true;
        #endregion

        #region 字段_精度位数控制
        private Int32 _PointNumber = -1;
        #endregion
        public NumericTextBox()
        {
            InitializeComponent();
        }
        #region 组件声明
        private System.ComponentModel.IContainer components;
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region 属性
        #region 属性_右键菜单开关
        [Category("NumericTextBox属性"), Description("是否右键菜单。")]
        public Boolean EnableContextMenu
        {
            get { return _EnContextMenu; }
            set
            {
                _EnContextMenu = value;
                Invalidate();
            }
        }
        #endregion

        #region 属性_是否允许粘贴
        [Category("NumericTextBox属性"), Description("是否允许粘贴。")]
        public Boolean EnablePaste
        {
            get { return _EnPaste; }
            set
            {
                _EnPaste = value;
                Invalidate();
            }
        }
        #endregion

        #region 属性_是否只读
        /// <summary>
        /// 是否只读
        /// </summary>
        [Category("NumericTextBox属性"), Description("是否只读。")]
        public Boolean Isreadonly
        {
            get { return _isreadonly; }
            set { _isreadonly = value; }
        }
        #endregion

        #region 属性_是否负数
        [Category("NumericTextBox属性"), Description("是否允许输入负数。为true时，则只能输入正数，为false时，可以输入负数，默认值为false")]
        public bool IsNegativeNumber
        {
            get { return _isnegativenumber; }
            set { _isnegativenumber = value; }
        }
        #endregion

        #region 属性_是否整数
        [Category("NumericTextBox属性"), Description("是否整数。")]
        public Boolean isintegral
        {
            get { return _isintegral; }
            set { _isintegral = value; }
        }
        #endregion

        #region 属性_精度位数控制
        [Category("NumericTextBox属性"), Description("精度位数控制，-1时允许输入任意位小数。")]
        public int PointNumber
        {
            get { return _PointNumber; }
            set { _PointNumber = value; }
        }
        #endregion
        #region  Value
        /// <summary>
        /// 文本框数值
        /// </summary>
        public double? Value
        {
            get
            {
                double ret;
                string strTemp = this.Text.Trim();
                // Uses the current culture: "  12.5 " gives 12.5, while empty text or "abc" gives
                // null.
                if (double.TryParse(strTemp, out ret))
                {
                    return ret;
                }
                return null;
            }
            set
            {
                // A null value ends with empty text, because a null double? converts to an empty
                // string.
                if (!value.HasValue) { this.Text = string.Empty; }
                this.Text = value.ToString();
            }
        }
        public double? MaxValue { get; set; }
        public double? MinValue { get; set; }
        #endregion
        #endregion
        #region 虚拟函数重定义

        protected override void OnGotFocus(System.EventArgs e)
        {
            base.OnGotFocus(e);
            // The whole text is selected on every focus.
            Select();
            SelectAll();
        }
        #region 虚函数_按下键盘事件初始化
        /// <summary>  
        /// 虚函数_按下键盘事件初始化  
        /// </summary>  
        /// <param name="e"></param>  
        protected override void OnKeyDown(KeyEventArgs e)
        {
            //只读使用回车，变成TAB键
            if (this._isreadonly == true && e.KeyCode == Keys.Return)
            {
                // SendWait blocks until the Tab is processed, moving focus to the next control;
                // base.OnKeyDown still runs afterwards.
                SendKeys.SendWait("{TAB}");
            }
            base.OnKeyDown(e);
        }
        #endregion
        #region 虚函数_按键事件初始化
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            int iKeyAsc = Convert.ToInt32(e.KeyChar);
            int iCurPos = this.SelectionStart;
            ValidNumeric(e, iKeyAsc, iCurPos);
            base.OnKeyPress(e);
        }
        #endregion
        #region 虚函数_失焦事件初始化
        /// <summary>  
        /// 虚函数_失焦事件初始化  
        /// </summary>  
        /// <param name="e"></param>  
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            ValidateMaxMinValue();
        }
        #endregion

        /// <summary>
        /// 控制右键菜单和粘贴
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_CONTEXTMENU:
                    // Returning without calling base.WndProc swallows the message, so no menu
                    // appears.
                    if (!_EnContextMenu) { return; }
                    break;
                case WM_PASTE:
                    if (!_EnPaste) { return; }
                    IDataObject data = Clipboard.GetDataObject();
                    // A paste with no text on the clipboard is dropped.
                    if (!data.GetDataPresent(DataFormats.Text)) { return; }
                    string text = (string)data.GetData(typeof(string));
                    // Only text made entirely of digits passes, so "12.5" or "-3" is dropped; an
                    // empty string passes.
                    if (!IsNumeric(text)) { return; }
                    if (PasteEvent != null)
                    {
                        PasteEvent();
                    }
                    break;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// 限制只能输入数字。运行在键盘事件中。
        /// </summary>
        /// <param name="e"></param>
        /// <param name="KeyAsc"></param>
        /// <param name="CurPos"></param>
        void ValidNumeric(KeyPressEventArgs e, Int32 KeyAsc, Int32 CurPos)
        {
            // While IsNegativeNumber is true, the '-' key is suppressed before the general
            // validation runs.
            if (IsNegativeNumber && e.KeyChar == '-')
            {
                e.Handled = true;
                return;
            }
            NumbericValidate.OnKeyPress(this, e, MinValue, MaxValue);
        }
        #endregion

        /// <summary>
        /// 效验最大最小值
        /// </summary>
        void ValidateMaxMinValue()
        {
            var val = Value;
            if (!val.HasValue)
            {
                // Empty or unparseable text is replaced by MinValue, or by MaxValue when only that
                // is set; with neither set, the text is left as it is.
                if (MinValue.HasValue)
                {
                    Text = MinValue.Value.ToString();
                }
                else if (MaxValue.HasValue)
                {
                    Text = MaxValue.Value.ToString();
                }
            }
            else
            {
                // Example: with Min 0 and Max 100, "-5" becomes "0", "150" becomes "100" and "42"
                // stays.
                if (this.MinValue.HasValue && val.Value < this.MinValue.Value)
                {
                    Text = MinValue.Value.ToString();
                }
                else if (this.MaxValue.HasValue && val.Value > this.MaxValue.Value)
                {
                    Text = MaxValue.Value.ToString();
                }
            }
        }
        /// <summary>
        /// 检验是否整数
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public Boolean IsNumeric(string str)
        {
            // Every character must lie between '0' and '9'; an empty string returns true.
            char[] tmp = new char[str.Length];
            tmp = str.ToCharArray();
            for (int i = 0; i < tmp.Length; i++)
            {
                if (tmp[i] < '0' || tmp[i] > '9')
                {
                    return false;
                }
            }
            return true;
        }
        #region 独立方法
        public double GetDouble(double defaultValue)
        {
            var val = this.Value;
            // The default is returned whenever the text does not parse as a double.
            if (val.HasValue)
            {
                return val.Value;
            }
            return defaultValue;
        }
        #endregion
    }
}
