/*
 * Declares user32 P/Invoke entry points for clipboard, window activation and message posting, plus
 * the message constants used with them. The clipboard calls follow the Win32 order: open, empty,
 * set data, close.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Telnotro.Core {
    class Win32 {
      [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool OpenClipboard(IntPtr h);
      [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool EmptyClipboard();
      [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool SetClipboardData(int type, IntPtr h);
      [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool CloseClipboard();
      
      [DllImport("User32.dll")]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);
      [DllImport("User32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
      [DllImport("User32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, uint msg, ushort wParam, uint lParam);
      
      /// <summary>
      /// Restores a minimized window when passed to ShowWindowAsync; the custom message lies in the
      /// application-defined WM_APP range.
      /// </summary>
      public const int SW_RESTORE = 9;
      public const int MY_CUSTOM_WM = 0x8044;

      /// <summary>
      /// A WM_DEVICECHANGE message whose wParam is DBT_DEVNODES_CHANGED reports that devices were
      /// added or removed.
      /// </summary>
      public const int WM_DEVICECHANGE       = 0x219;
      public const int DBT_DEVNODES_CHANGED  = 0x0007;
    }
}
