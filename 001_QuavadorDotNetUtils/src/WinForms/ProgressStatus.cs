/*
 * A small always-on-top, centered window showing a progress bar and a completion percentage in its
 * caption. Callers construct it with a step count, call UpdateStatus repeatedly (which shows the
 * window if it is hidden), then call Finish. Finish fills the bar, marks completion and closes the
 * window. Until then, every close attempt is cancelled. UpdateStatus periodically calls
 * Application.DoEvents so the window can repaint while the caller keeps working.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUAVADOR.DotNetUtils.WinForms
{
    /// <summary>
    /// 处理进度条
    /// </summary>
    public class ProgressStatus : Form
    {
        private IContainer components;
        /// <summary>
        /// Set by Finish and cleared by each UpdateStatus; FormClosing cancels any close while it
        /// is false.
        /// </summary>
        private bool m_isFinished;
        private string m_textString;
        private ProgressBar progressBar1;

        public ProgressStatus(int intMaxValue) : this(intMaxValue, string.Empty)
        {
        }

        public ProgressStatus(int intMaxValue, string strText)
        {
            m_textString = string.Empty;
            InitializeComponent();
            Text = strText;
            m_textString = strText;
            progressBar1.Minimum = 0;
            progressBar1.Value = 0;
            // Keeps Maximum at least 1, so the percentage never divides by zero; a count of 0 or
            // below becomes 1.
            progressBar1.Maximum = Math.Max(1, intMaxValue);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 完成
        /// </summary>
        public void Finish()
        {
            // Must be set before Close, or FormClosing would cancel the close.
            m_isFinished = true;
            progressBar1.Value = progressBar1.Maximum;
            Visible = false;
            Close();
        }

        private void InitializeComponent()
        {
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(9, 17);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(456, 22);
            this.progressBar1.TabIndex = 0;
            // 
            // ProgressStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(474, 54);
            this.Controls.Add(this.progressBar1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressStatus";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressStatus_FormClosing);
            this.Load += new System.EventHandler(this.ProgressStatus_Load);
            this.ResumeLayout(false);

        }

        private void ProgressStatus_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing by the user is refused as well, so only Finish can dismiss the window.
            if (!m_isFinished)
            {
                e.Cancel = true;
            }
        }

        private void ProgressStatus_Load(object sender, EventArgs e)
        {
            // An empty caption gets a default text, which is stored as the base the percentage is
            // appended to.
            if (Text.Length <= 0)
            {
                Text = "正在处理数据，请稍候... ";
                m_textString = Text;
            }
        }

        /// <summary>
        /// 按步长加1
        /// </summary>
        public void UpdateStatus()
        {
            int value = progressBar1.Value;
            // Guards the increment so stepping always starts from at least 0.
            if (value < 0)
            {
                value = 0;
            }
            value++;
            UpdateStatus(value);
        }

        /// <summary>
        /// 根据指定值更新进度条
        /// </summary>
        public void UpdateStatus(int intValue)
        {
            // Clearing the flag means a Close attempt after this update is refused until Finish
            // runs.
            m_isFinished = false;
            if (intValue > progressBar1.Maximum)
            {
                intValue = progressBar1.Maximum;
            }
            progressBar1.Value = intValue;

            if (!Visible)
                this.Visible = true;
            // With Maximum 200 and value 50, the caption becomes the base text plus " 25%".
            Text = m_textString + " 已完成 " + Math.Round((((double)intValue / progressBar1.Maximum) * 100.0), 2) + "%";

            // Pumps messages at 20, 30, 40 and so on; runs with fewer than 20 steps repaint and
            // pump on the other steps.
            if (intValue > 10 && intValue % 10 == 0)
            {
                Application.DoEvents();
            }
            else if (progressBar1.Maximum < 20)
            {
                Refresh();
                Application.DoEvents();
            }
        }
    }
}
