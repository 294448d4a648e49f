/*
 * A WinForms TextBox subclass that adds no behaviour of its own. The constructor runs an
 * InitializeComponent that only suspends and resumes layout, and Dispose releases the components
 * container when one was assigned.
 */
using System.Windows.Forms;


namespace QUAVADOR.DotNetUtils
{
    /// <summary>
    /// 多种颜色TextBox
    /// </summary>
    public class ColorTextBoxControl : TextBox
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 初始化ColorTextBoxControl,ColorTextBoxControl:多种颜色TextBox
        /// </summary>
        public ColorTextBoxControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 销毁
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ColorTextBoxControl
            // 
            this.ResumeLayout(false);

        }
    }
}
