/*
 * Contract for a hook that reports mouse, keyboard and window-procedure activity as events. Mouse
 * activity comes both as Windows Forms mouse events and as one MouseActivity event with
 * MouseActivityEventArgs; key events and a WndProc event with MessageEventArgs are also declared.
 * Start, Stop and RaiseMouseEvent take no arguments, ViewHwnd is a settable window handle, and
 * IDisposable adds Dispose.
 */
using System;
using System.Windows.Forms;
using QUAVADOR.DotNetUtils.Hook.Shared;

namespace QUAVADOR.DotNetUtils.Hook
{
    public interface IActivityHook : IDisposable
    {
        IntPtr ViewHwnd { get; set; }

        void RaiseMouseEvent();

        event EventHandler<MouseActivityEventArgs> MouseActivity;

        event System.Windows.Forms.MouseEventHandler MouseClick;

        event System.Windows.Forms.MouseEventHandler MouseDoubleClick;

        event System.Windows.Forms.MouseEventHandler MouseDown;

        event System.Windows.Forms.MouseEventHandler MouseMove;

        event System.Windows.Forms.MouseEventHandler MouseUp;

        event System.Windows.Forms.MouseEventHandler MouseWheel;

        event System.EventHandler MouseEnter;

        event System.EventHandler MouseHover;

        event System.EventHandler MouseLeave;

        event KeyEventHandler KeyDown;

        event KeyPressEventHandler KeyPress;

        event KeyEventHandler KeyUp;

        event EventHandler<MessageEventArgs> WndProc;

        void Start();

        void Stop();
      
    }
}
