/*
 * Base form that fixes a single-line border, hides the taskbar button and uses the application
 * icon. On load it runs InitializeData, hooks each ComboBox in FormControls so its drop-down
 * widens to fit its longest item, and restores a saved position and size from the dictionary
 * LoadConfigFrom returns. It then wires Esc to close the form through the KeyDown event of every
 * nested control and of the form itself. On close it calls SaveFormData when IsSaveFormData is
 * set, before the base close logic runs.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

namespace QUAVADOR.DotNetUtils.WinForms
{
    /// <summary>
    /// 基窗体类
    /// </summary>
    public class BaseForm : QUAVADOR.DotNetUtils.Configration.FormDataProvide
    {
        /// <summary>
        /// 是否按Esc键关闭窗体
        /// </summary>
        protected bool IsNeedEscClose = true;
        /// <summary>
        /// 关闭时是否保存UI界面数据
        /// </summary>
        protected bool IsSaveFormData = true;
        /// <summary>
        /// 基窗体类
        /// </summary>
        public BaseForm()
            : base()
        {
            base.ShowInTaskbar = false;
            // Because FixedSingle is set here, OnLoad applies a saved size only if a subclass
            // changes FormBorderStyle after this constructor runs.
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = AppBaseInfo.AppIcon;
            this.IsSaveFormData = true;
        }
        /// <summary>
        /// 处理KeyDown事件
        /// </summary>
        /// <param name="ctrl">控件</param>
        private void DealKeyDown(Control ctrl)
        {
            // Recurses depth-first, so every descendant gets the handler, not just direct
            // children, and Esc works whichever control has focus.
            if (ctrl.Controls.Count != 0)
            {
                foreach (Control i in ctrl.Controls)
                {
                    DealKeyDown(i);
                }
            }
            ctrl.KeyDown += new KeyEventHandler(Control_KeyDown);
        }
        /// <summary>
        /// 按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Control_KeyDown(object sender, KeyEventArgs e)
        {
            // IsNeedEscClose is read on each key press, so a subclass can turn Esc-closing off or
            // on at any time after load.
            if (this.IsNeedEscClose && e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }
		#region 初始化各个控件信息
		/// <summary>
		/// 使用此函数对数据进行初始化，过程中应将取值不固定的各变量置初时值
		/// </summary>
		protected virtual void InitializeData()
		{
		}
		#endregion
		#region UI窗体方法重写
		/// <summary>
		/// 响应窗体关闭
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosed(EventArgs e)
		{
			//配置文件写回
			if (IsSaveFormData)
			{
				// Runs before base.OnClosed raises the Closed event, so the form's data is written
				// back before Closed handlers see it.
				SaveFormData();
			}
			base.OnClosed(e);
		}
        /// <summary>
        /// 响应窗体加载
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // InitializeData runs after base.OnLoad, so Load event handlers run before it and see
            // the data as it was before initialization.
            this.InitializeData();
            //扩充combox宽度
            AutoExtendComboxDropDownWidth();
            var dict = LoadConfigFrom();
            if (dict != null)
            {
                // The saved location is read as x at index 0 and y at index 1 of an int array; a
                // value of any other type is ignored.
                if (dict.ContainsKey(FormLocationKey) && dict[FormLocationKey] is int[])
                {
                    var location = dict[FormLocationKey] as int[];
                    var p = new Point(location[0], location[1]);
                    // The position is restored only when the point lies inside the screen showing
                    // the process main window. With no main window handle the form keeps its
                    // default location. Example: a saved (3000, 200) with the main window on a
                    // 1920x1080 screen at the origin is not contained, so it is ignored.
                    var hwnd = Process.GetCurrentProcess().MainWindowHandle;
                    if (hwnd != IntPtr.Zero && Screen.FromHandle(hwnd).Bounds.Contains(p))
                    {
                        this.Location = p;
                    }
                }
                // Skipped while the border is FixedSingle, which is the constructor's default.
                if (dict.ContainsKey(FormSizeKey) && FormBorderStyle != FormBorderStyle.FixedSingle)
                {
                    var size = dict[FormSizeKey] as int[];
                    if (size != null)
                    {
                        this.Size = new Size(size[0], size[1]);
                    }
                }
            }

            //处理按键对信息
            foreach (Control item in this.FormControls)
            {
                DealKeyDown(item);
            }
            // The form's own handler covers key presses when no child control handles them.
            this.KeyDown += new KeyEventHandler(Control_KeyDown);
        }
        #region COMBOX 扩充:增加自动扩充功能，动态根据控件加载事件绑定驱动
        /// <summary>
        /// 撤载combox动态扩充支持
        /// </summary>
        protected void AbandonExtendComboxDropDownWidth()
        {
            // Removes the same handler AutoExtendComboxDropDownWidth attaches, so each drop-down
            // keeps the width it last reached.
            foreach (Control item in FormControls)
            {
                if (item is ComboBox)
                {
                    ((ComboBox)item).DropDown -= ComboBox_DropDown;
                }
            }
        }
        /// <summary>
        /// 启用Combox动态扩充支持
        /// </summary>
        protected void AutoExtendComboxDropDownWidth()
        {
            foreach (Control item in FormControls)
            {
                if (item is ComboBox)
                {
                    ((ComboBox)item).DropDown += ComboBox_DropDown;
                }
            }
        }
        /// <summary>
        /// 动态自由扩充下拉宽度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_DropDown(object sender, EventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                // 需要扩充的宽度
                int width = comboBox.DropDownWidth;
                // The Graphics from CreateGraphics is only needed for MeasureString and is
                // disposed by the using block.
                using (Graphics g = comboBox.CreateGraphics())
                {
                    // 滚动条的宽度
                    var scrollWidth = comboBox.Items.Count > comboBox.MaxDropDownItems ?
                        SystemInformation.VerticalScrollBarWidth + 5 : 0;
                    // 字体
                    Font font = comboBox.Font;
                    foreach (var item in comboBox.Items)
                    {
                        // 此行需要的长度
                        var string_to_draw = item.ToString();
                        // Example: DropDownWidth 120, 10 items with MaxDropDownItems 8 and a 17 px
                        // scrollbar gives scrollWidth 22. A widest item measuring 150.4 px then
                        // becomes Math.Round(172.4) = 172, and that becomes the new width.
                        int itemWidth = (int)Math.Round(g.MeasureString(string_to_draw, font).Width + scrollWidth, 0);
                        if (width < itemWidth)
                        {
                            width = itemWidth;
                        }
                    }
                    // The width only grows, because it starts from the current DropDownWidth;
                    // widening done earlier stays even after long items are removed.
                    if (comboBox.DropDownWidth != width)
                    {
                        // 扩充
                        comboBox.DropDownWidth = width;
                    }
                }
            }
        }
        #endregion
        #endregion

    }
}
