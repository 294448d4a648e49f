using System;
using System.Windows.Forms;
using QUAVADOR.DotNetUtils.Hook.Shared;

namespace QUAVADOR.DotNetUtils.Hook
{
	/// <summary>
	/// Base of the hooks: holds the watched window and the events of IActivityHook; a derived hook
	/// installs itself in Start, removes itself in Stop and raises the mouse events through the On... methods.
	/// </summary>
	public abstract class ActivityHookImpl : IActivityHook
	{
		/// <summary>
		/// The window the hook watches
		/// </summary>
		protected IntPtr hwnd = IntPtr.Zero;

		private MouseActivityEventArgs lastMouseActivity;

		public IntPtr ViewHwnd
		{
			get { return hwnd; }
			set { hwnd = value; }
		}

		public event EventHandler<MouseActivityEventArgs> MouseActivity;
		public event MouseEventHandler MouseClick;
		public event MouseEventHandler MouseDoubleClick;
		public event MouseEventHandler MouseDown;
		public event MouseEventHandler MouseMove;
		public event MouseEventHandler MouseUp;
		public event MouseEventHandler MouseWheel;
		public event EventHandler MouseEnter;
		public event EventHandler MouseHover;
		public event EventHandler MouseLeave;
		public event KeyEventHandler KeyDown;
		public event KeyPressEventHandler KeyPress;
		public event KeyEventHandler KeyUp;
		public event EventHandler<MessageEventArgs> WndProc;

		public abstract void Start();

		public abstract void Stop();

		/// <summary>
		/// Raises the last mouse activity again, so a listener that joins late learns the current state;
		/// nothing happens before the first one.
		/// </summary>
		public virtual void RaiseMouseEvent()
		{
			if (lastMouseActivity != null) MouseActivity?.Invoke(this, lastMouseActivity);
		}

		public virtual void Dispose()
		{
			GC.SuppressFinalize(this);
		}

		protected virtual void OnMouseActivity(MouseActivityEventArgs e)
		{
			lastMouseActivity = e;
			MouseActivity?.Invoke(this, e);
		}

		protected virtual void OnMouseClick(MouseEventArgs e) { MouseClick?.Invoke(this, e); }

		protected virtual void OnMouseDoubleClick(MouseEventArgs e) { MouseDoubleClick?.Invoke(this, e); }

		protected virtual void OnMouseDown(MouseEventArgs e) { MouseDown?.Invoke(this, e); }

		protected virtual void OnMouseMove(MouseEventArgs e) { MouseMove?.Invoke(this, e); }

		protected virtual void OnMouseUp(MouseEventArgs e) { MouseUp?.Invoke(this, e); }

		protected virtual void OnMouseWheel(MouseEventArgs e) { MouseWheel?.Invoke(this, e); }

		protected virtual void OnMouseEnter(EventArgs e) { MouseEnter?.Invoke(this, e); }

		protected virtual void OnMouseHover(EventArgs e) { MouseHover?.Invoke(this, e); }

		protected virtual void OnMouseLeave(EventArgs e) { MouseLeave?.Invoke(this, e); }
	}
}
