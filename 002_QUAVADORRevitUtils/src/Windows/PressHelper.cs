using Autodesk.Revit.UI;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using OSPoint = System.Drawing.Point;
using OSSize = System.Drawing.Size;

namespace QUAVADOR.RevitUtils.Windows
{
    public class PressHelper
    {
        #region Enum

        private enum WH_KEYBOARD_LPARAM : uint
        {
            KEYDOWN = 1,
            KEYUP = 0xC0000001
        }

        private enum KEYBOARD_MSG : uint
        {
            WM_KEYDOWN = 0x100,
            WM_KEYUP = 0x101,
        }

        private enum MVK_MAP_TYPE : uint
        {
            SCANCODE_TO_LR_VKEY = 3,
            SCANCODE_TO_VKEY = 1,
            VKEY_TO_CHAR = 2,
            VKEY_TO_SCANCODE = 0
        }

        #endregion

        #region API

        //用于发送按键命令
        [DllImport("user32.dll")]
        public static extern bool keybd_event(byte vk, byte bScan, uint dwFlages, uint dwExtraInfo);

        [DllImport("user32.dll")]
        private static extern uint MapVirtualKey(uint uCode, uint uMapType);

        [DllImport("USER32.DLL")]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);

        [DllImportAttribute("user32.dll")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, uint wParam, uint Iparam);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hwnd);

        #endregion

        #region keybd_event

        /// <summary>
        /// Posts every character of the command to this process's main window, one down/up pair
        /// each.
        /// </summary>
        public static void KeyPress(string command)
        {
            IntPtr hwndID = Process.GetCurrentProcess().MainWindowHandle;
            foreach (var letter in command)
            {
                KeyPress(hwndID, letter);
            }
        }

        public static void KeyPress(IntPtr handle, char letter)
        {
            // The character itself is passed as the virtual-key code, which matches only for
            // digits, capital letters and keys like Escape.
            uint uLetter = MapVirtualKey(letter, (uint)MVK_MAP_TYPE.VKEY_TO_SCANCODE);
            // The repeat count is 1 and the scan code sits in bits 16-23; e.g. scan code 0x1E
            // gives 0x001E0001.
            uint lParam = ((uint)WH_KEYBOARD_LPARAM.KEYDOWN) | (uLetter << 16);
            // KEYUP sets the previous-state and transition bits (0xC0000000) on top of repeat
            // count 1.
            uint WH_KEYBOARD_LPARAM_KEYUP = ((uint)WH_KEYBOARD_LPARAM.KEYUP) | (uLetter << 16);

            // Both messages are posted, so the keys are queued and handled after this call
            // returns, not before.
            PostMessage(handle, (uint)KEYBOARD_MSG.WM_KEYDOWN, letter, lParam);
            PostMessage(handle, (uint)KEYBOARD_MSG.WM_KEYUP, letter, WH_KEYBOARD_LPARAM_KEYUP);
        }
        public static void KeyPress(IntPtr revitHandle, string command)
        {
            foreach (var letter in command)
            {
                KeyPress(revitHandle, letter);
            }
        }

        /// <summary>
        /// Ctrl must be held while Y goes down and up, so the order of the four events matters;
        /// releasing Ctrl early would send a plain Y.
        /// </summary>
        public static void SendCtrlY(IntPtr hwnd)
        {
            //1. 把Revit窗体激活到最前
            SetForegroundWindow(hwnd);

            //2. 摁下ctrl键
            const byte ctrlKey = 0x11;
            // A flag of 0 means key down, 2 means key up.
            keybd_event(ctrlKey, 0, 0, 0);

            //3. 摁下Y键
            const byte yKey = 0x59;
            keybd_event(yKey, 0, 0, 0);
            keybd_event(yKey, 0, 2, 0);

            //4. 释放ctrl键
            keybd_event(ctrlKey, 0, 2, 0);
        }

        /// <summary>
        /// Same sequence as SendCtrlY with Z; the host window must be in front because keybd_event
        /// goes to whichever window has focus.
        /// </summary>
        public static void SendCtrlZ(IntPtr hwnd)
        {
            //1. 把Revit窗体激活到最前
            SetForegroundWindow(hwnd);

            //2. 摁下ctrl键
            const byte ctrlKey = 0x11;
            keybd_event(ctrlKey, 0, 0, 0);

            //3. 摁下z键
            const byte zKey = 0x5A;
            keybd_event(zKey, 0, 0, 0);
            keybd_event(zKey, 0, 2, 0);

            //4. 释放ctrl键
            keybd_event(ctrlKey, 0, 2, 0);
        }

        /// <summary>
        /// Brings the main window forward first, then posts Escape (0x1B) to it.
        /// </summary>
        public static void SendEscCmd()
        {
            IntPtr hwndID = Process.GetCurrentProcess().MainWindowHandle;
            ActiveRevitForm();
            KeyPress(hwndID, '\u001B');
        }
        /// <summary>
        /// Two Escapes are sent in case one is not enough to leave the current command.
        /// </summary>
        public static void SendEscCmdDouble()
        {
            SendEscCmd();
            SendEscCmd();
        }

        #endregion

        #region Utils

        /// <summary>
        /// Uses the main window of the current process, so it only reaches the host when called
        /// from inside it.
        /// </summary>
        protected static void ActiveRevitForm()
        {
            IntPtr hwnd = Process.GetCurrentProcess().MainWindowHandle;
            QUAVADOR.DotNetUtils.Win32APIMethod.SetForegroundWindow(new HandleRef(null, hwnd));
        }
        #endregion
    }
}
