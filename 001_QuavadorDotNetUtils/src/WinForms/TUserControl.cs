using System;
using System.Windows.Forms;

namespace QUAVADOR.DotNetUtils.WinForms
{
    /// <summary>
    /// A UserControl that reports the mouse leaving the whole control, its child controls
    /// included: moving from the control onto one of its children is not a leave.
    /// </summary>
    public class TUserControl : UserControl
    {
        private bool enterLeaveStarted;
        private bool mouseInside;

        /// <summary>
        /// Starts tracking the mouse over this control and every child, including children
        /// added later.
        /// </summary>
        protected void StartEnterLeaveT()
        {
            if (enterLeaveStarted) return;
            enterLeaveStarted = true;
            HookEnterLeave(this);
        }

        /// <summary>
        /// Called once when the mouse, having been over the control or a child, leaves them all.
        /// </summary>
        protected virtual void OnMouseLeaveT()
        {
        }

        private void HookEnterLeave(Control ctrl)
        {
            // Removed first, so a control added again is not hooked twice.
            ctrl.MouseEnter -= Tracked_MouseEnter;
            ctrl.MouseLeave -= Tracked_MouseLeave;
            ctrl.ControlAdded -= Tracked_ControlAdded;
            ctrl.MouseEnter += Tracked_MouseEnter;
            ctrl.MouseLeave += Tracked_MouseLeave;
            ctrl.ControlAdded += Tracked_ControlAdded;
            foreach (Control child in ctrl.Controls)
            {
                HookEnterLeave(child);
            }
        }

        private void Tracked_ControlAdded(object sender, ControlEventArgs e)
        {
            HookEnterLeave(e.Control);
        }

        private void Tracked_MouseEnter(object sender, EventArgs e)
        {
            mouseInside = true;
        }

        private void Tracked_MouseLeave(object sender, EventArgs e)
        {
            if (!mouseInside || IsDisposed) return;
            if (RectangleToScreen(ClientRectangle).Contains(Control.MousePosition)) return;
            mouseInside = false;
            OnMouseLeaveT();
        }
    }
}
