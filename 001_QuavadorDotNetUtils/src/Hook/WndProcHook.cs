using QUAVADOR.DotNetUtils.Hook.Shared;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace QUAVADOR.DotNetUtils.Hook
{
	/// <summary>
	/// 默认窗口过程的消息钩子
	/// </summary>
	public class WndProcHook : ActivityHookImpl
	{
		/// <summary>
		/// 保存默认的窗口过程指针
		/// </summary>
#pragma warning disable IDE1006 // 命名样式
		private IntPtr defWndProc = IntPtr.Zero;
#pragma warning restore IDE1006 // 命名样式
		/// <summary>
		/// The delegate is held in a field so the garbage collector cannot reclaim it while native
		/// code still calls it as the window procedure.
		/// </summary>
		private Win32APIMethod.WndProc newWndProc = null;
		private bool firmedMouseEnter = false;

		/// <summary>
		/// 窗口过程消息钩子.
		/// </summary>
		/// <param name="viewHwnd">本钩子消息监控的窗口，如果是 Zero，则表示启动钩子时捕获鼠标所在的窗口句柄</param>
		public WndProcHook(IntPtr viewHwnd)
		{
			if (viewHwnd != IntPtr.Zero)
			{
				hwnd = viewHwnd;
			}
			else
			{
				hwnd = MouseTrackInfo.GetActiveDocumentHwnd();
			}
		}

		/// <summary>
		/// 启动窗口过程的消息钩子.
		/// </summary>
		public override void Start()
		{
			// Restarting first restores the saved procedure, so a second Start never saves this
			// hook's own procedure as the default.
			if (defWndProc != IntPtr.Zero) Stop();

			// 取得窗口句柄
			if (hwnd == IntPtr.Zero) return;

			var hWnd = new HandleRef(this, hwnd);

			// 取得默认的窗口过程
			defWndProc = Win32APIMethod.GetWindowLong(hWnd, Win32APIMethod.GWL_WNDPROC);

			// 安装新的窗口过程
			newWndProc = new Win32APIMethod.WndProc(WndProcedure);
			// SetWindowLong returns the previous procedure, which should equal the value just read
			// unless another subclass slipped in between.
			IntPtr result = Win32APIMethod.SetWindowLong(hWnd, Win32APIMethod.GWL_WNDPROC, newWndProc);

			// 判断执行成功与否
			Debug.Assert(defWndProc == result);
		}

		/// <summary>
		/// 停止钩子
		/// </summary>
		public override void Stop()
		{
			// Zero means not installed, so Stop is safe to call twice, including from Dispose and
			// the finalizer.
			if (defWndProc == IntPtr.Zero) return;

			// 恢复默认的窗口过程
			Win32APIMethod.SetWindowLong(new HandleRef(this, hwnd),
								Win32APIMethod.GWL_WNDPROC, new HandleRef(this, defWndProc));
			// Clearing the saved pointer marks the hook as removed, which lets Start install it
			// again.
			defWndProc = IntPtr.Zero;
		}

		/// <summary>
		/// 新的窗口过程：分发鼠标消息后再调用默认的窗口过程
		/// </summary>
		private IntPtr WndProcedure(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			// Every exception from the handlers is swallowed, so a faulty subscriber can never
			// keep the message from reaching the default procedure.
			try
			{
				// The message is built on the stored handle, not the hWnd argument; both name the
				// same window once it is subclassed.
				var m = Message.Create(hwnd, msg, wParam, lParam);

				switch (m.Msg)
				{
					case 15: // WM_PAINT
						break;
					case Win32APIMethod.WM_LBUTTONDOWN:
						WmMouseDown(MouseActivityType.LButtonDown, ref m, MouseButtons.Left, 1);
						break;
					case Win32APIMethod.WM_LBUTTONUP:
						WmMouseUp(MouseActivityType.LButtonUp, ref m, MouseButtons.Left, 1);
						break;
					case Win32APIMethod.WM_LBUTTONDBLCLK:
						WmMouseDbClick(MouseActivityType.LButtonDbClick, ref m, MouseButtons.Left, 2);
						break;
					case Win32APIMethod.WM_RBUTTONDOWN:
						WmMouseDown(MouseActivityType.RButtonDown, ref m, MouseButtons.Right, 1);
						break;
					case Win32APIMethod.WM_RBUTTONUP:
						WmMouseUp(MouseActivityType.RButtonUp, ref m, MouseButtons.Right, 1);
						break;
					case Win32APIMethod.WM_RBUTTONDBLCLK:
						WmMouseDbClick(MouseActivityType.RButtonDbClick, ref m, MouseButtons.Right, 2);
						break;
					case Win32APIMethod.WM_MBUTTONDOWN:
						WmMouseDown(MouseActivityType.MButtonDown, ref m, MouseButtons.Middle, 1);
						break;
					case Win32APIMethod.WM_MBUTTONUP:
						WmMouseUp(MouseActivityType.MButtonUp, ref m, MouseButtons.Middle, 1);
						break;
					case Win32APIMethod.WM_MBUTTONDBLCLK:
						WmMouseDbClick(MouseActivityType.MButtonDbClick, ref m, MouseButtons.Middle, 2);
						break;
					case Win32APIMethod.WM_XBUTTONDOWN:
						// For X buttons the high word of wParam says which button; a value other
						// than XBUTTON1 or XBUTTON2 is reported as None.
						WmMouseDown(MouseActivityType.XButtonDown, ref m, GetXButton(Win32APIMethod.Util.HIWORD(m.WParam)), 1);
						break;
					case Win32APIMethod.WM_XBUTTONUP:
						WmMouseUp(MouseActivityType.XButtonUp, ref m, GetXButton(Win32APIMethod.Util.HIWORD(m.WParam)), 1);
						break;
					case Win32APIMethod.WM_XBUTTONDBLCLK:
						WmMouseDbClick(MouseActivityType.XButtonDbClick, ref m, GetXButton(Win32APIMethod.Util.HIWORD(m.WParam)), 2);
						break;
					case Win32APIMethod.WM_MOUSEWHEEL:
						WmMouseWheel(MouseActivityType.MouseWheel, ref m);
						break;
					case Win32APIMethod.WM_MOUSEMOVE:
						// Enter is raised on the first move after start or after a leave, because
						// no native enter message exists.
						if (!firmedMouseEnter)
						{
							firmedMouseEnter = true;
							OnMouseEnter(EventArgs.Empty);
						}
						WmMouseMove(MouseActivityType.MouseMove, ref m);
						break;
					case Win32APIMethod.WM_MOUSELEAVE://listview特殊处理，编辑模式结束的时候会出问题无法触发mouseleave，也可能mousemove觉得鼠标一直在里面控件里
						// Resetting the flag makes the next move raise Enter again even if a leave
						// arrives without a prior enter.
						if (firmedMouseEnter)
						{
							firmedMouseEnter = false;//强制解决误触发Mouseenter事件
						}
						OnMouseLeave(EventArgs.Empty);
						break;
					case Win32APIMethod.WM_MOUSEHOVER:
						OnMouseHover(EventArgs.Empty);
						break;
				}
			}
			catch
			{
				// ignored
			}


			// The default procedure always runs, so the window keeps its own behaviour; this hook
			// only observes.
			return Win32APIMethod.CallWindowProc(defWndProc, hwnd, msg, wParam, lParam);
		}

        private void WmMouseDown(MouseActivityType activityType, ref Message m, MouseButtons button, int clicks)
		{
			// Signed words keep negative client positions, for example during capture left of the
			// window, from turning into values near 65535.
			var p = new POINTAPI(Win32APIMethod.Util.SignedLOWORD(m.LParam), Win32APIMethod.Util.SignedHIWORD(m.LParam));  //Lparam是组合值，需要拆分
			Win32APIMethod.ClientToScreen(hwnd, ref p);   //转为屏幕坐标
			var e = new MouseActivityEventArgs(activityType, button, clicks, p.X, p.Y, 0);
			OnMouseDown(e);
			OnMouseActivity(e);
		}

        private void WmMouseUp(MouseActivityType activityType, ref Message m, MouseButtons button, int clicks)
		{
			var p = new POINTAPI(Win32APIMethod.Util.SignedLOWORD(m.LParam), Win32APIMethod.Util.SignedHIWORD(m.LParam));  //Lparam是组合值，需要拆分
			Win32APIMethod.ClientToScreen(hwnd, ref p);   //转为屏幕坐标
			var e = new MouseActivityEventArgs(activityType, button, clicks, p.X, p.Y, 0);
			OnMouseUp(e);
			// Every button release also counts as a click, with no check that the press happened
			// inside the window.
			OnMouseClick(e);
			OnMouseActivity(e);
		}

        private void WmMouseDbClick(MouseActivityType activityType, ref Message m, MouseButtons button, int clicks)
		{
			var p = new POINTAPI(Win32APIMethod.Util.SignedLOWORD(m.LParam), Win32APIMethod.Util.SignedHIWORD(m.LParam));  //Lparam是组合值，需要拆分
			Win32APIMethod.ClientToScreen(hwnd, ref p);   //转为屏幕坐标
			var e = new MouseActivityEventArgs(activityType, button, clicks, p.X, p.Y, 0);
			OnMouseDoubleClick(e);
			OnMouseActivity(e);
		}

        private void WmMouseMove(MouseActivityType activityType, ref Message m)
		{
			var p = new POINTAPI(Win32APIMethod.Util.SignedLOWORD(m.LParam), Win32APIMethod.Util.SignedHIWORD(m.LParam));  //Lparam是组合值，需要拆分
			Win32APIMethod.ClientToScreen(hwnd, ref p);   //转为屏幕坐标
			var e = new MouseActivityEventArgs(activityType, MouseButtons.None, 0, p.X, p.Y, 0);
			OnMouseMove(e);
			OnMouseActivity(e);
		}

		/*
		 * Mouse wheel event
		 * lParam = x, y
		 * wParam = delta
		 */

        private void WmMouseWheel(MouseActivityType activityType, ref Message m)
		{
			// Wheel positions are already in screen coordinates, so no ClientToScreen call
			// follows.
			var p = new POINTAPI(Win32APIMethod.Util.SignedLOWORD(m.LParam), Win32APIMethod.Util.SignedHIWORD(m.LParam)); //!! Mouse position are relative to the
																										   //desktop, not the window
			var e = new MouseActivityEventArgs(activityType, MouseButtons.None, 0, p.X, p.Y, Win32APIMethod.Util.SignedHIWORD(m.WParam));
			OnMouseWheel(e);
			OnMouseActivity(e);
		}

		/// <summary>
		/// Translate XBUTTONPARAM into MouseButtons
		/// </summary>
		private MouseButtons GetXButton(int wparam)
		{
			switch (wparam)
			{
				case Win32APIMethod.XBUTTON1: return MouseButtons.XButton1;
				case Win32APIMethod.XBUTTON2: return MouseButtons.XButton2;
			}
			return MouseButtons.None;
		}

		/// <summary>
		/// 系统终结时默认自动停止钩子.
		/// </summary>
		~WndProcHook()
		{
			// The finalizer runs on the finalizer thread; Stop then restores the procedure from
			// that thread.
			Dispose();
		}

		/// <summary>
		/// 释放非托管资源 停止钩子
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			// The base is disposed before the procedure is restored, so messages arriving in
			// between still reach this handler.
			Stop();
		}
	}
}
