/*
 * Finds native window handles in the running Revit process. The main window handle comes from the
 * current process, with the thread's active window as the fallback. The drawing-area lookup builds
 * on that handle by searching its children for the MDI client window.
 */
namespace QUAVADOR.RevitUtils.Extends {
    using QUAVADOR.DotNetUtils;
    using System;
    using System.Diagnostics;

    public class RevitProcess {
        /// <summary>
        /// 获取Revit主窗口句柄
        /// </summary>
        /// <returns></returns>
        public static IntPtr GetMainWindowHandle() {
            try {
                Process currProcess = Process.GetCurrentProcess();
                IntPtr hwndMainWindow = currProcess.MainWindowHandle;

                // A zero handle or a window with no caption is not accepted as the main window, so
                // the calling thread's active window is used instead.
                if (hwndMainWindow == IntPtr.Zero || string.IsNullOrEmpty(Win32APIMethod.GetWindowText(hwndMainWindow)))
                    hwndMainWindow = Win32APIMethod.GetActiveWindow();

                return hwndMainWindow;
            } catch {
                return Win32APIMethod.GetActiveWindow();
            }
        }

        /// <summary>
        /// 获取绘图区域
        /// </summary>
        /// <returns></returns>
        public static IntPtr GetMdiWndHwnd() {
            IntPtr hwndMdiWind = IntPtr.Zero;
            IntPtr hwndMainWindow = RevitProcess.GetMainWindowHandle();

            if (hwndMainWindow == IntPtr.Zero)
                return hwndMdiWind;

            // Searches the main window's children by the class name MDIClient; IntPtr.Zero comes
            // back when no such child is found.
            hwndMdiWind = Win32APIMethod.FindWindowEx(hwndMainWindow, IntPtr.Zero, "MDIClient", string.Empty);

            return hwndMdiWind;
        }
    }
}
