/*
 * Keeps Win32 names for a few calls. The icon functions go to user32, while GetAsyncKeyState,
 * PostMessage and CopyMemory are done in managed code. The key check reports only the Ctrl
 * modifier, a posted message reaches the target control's WndProc through BeginInvoke, and the
 * memory copy passes through a temporary array.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WinAPI
{
    public static class USER
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct IconInfo
        {
            public bool fIcon;
            public int xHotspot;
            public int yHotspot;
            public IntPtr hbmMask;
            public IntPtr hbmColor;
        }

        [DllImport("user32.dll")]
        public static extern bool GetIconInfo(IntPtr hIcon, ref IconInfo pIconInfo);

        [DllImport("user32.dll")]
        public static extern IntPtr CreateIconIndirect(ref IconInfo icon);

        // Managed, so that it runs on Mono too: only the Ctrl keys are asked for.
        public static short GetAsyncKeyState(int vKey)
        {
            Keys key = (Keys)vKey;
            bool ctrlKey = key == Keys.ControlKey || key == Keys.LControlKey || key == Keys.RControlKey;
            // 0x8000 is the Win32 key-down bit. Any key other than the three Ctrl codes always
            // gives 0.
            return (short)(ctrlKey && (Control.ModifierKeys & Keys.Control) != 0 ? 0x8000 : 0);
        }

        // Hands the message to the target form's WndProc on its UI thread.
        public static int PostMessage(IntPtr hwnd, uint wMsg, int wParam, int lParam)
        {
            Control target = Control.FromHandle(hwnd);
            // A handle that belongs to no control of this application gives 0, like a failed post.
            if (target == null)
                return 0;

            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            target.BeginInvoke((MethodInvoker)delegate
            {
                wndProc.Invoke(target, new object[] { Message.Create(hwnd, (int)wMsg, (IntPtr)wParam, (IntPtr)lParam) });
            });
            // Returns before the message is handled; WndProc runs later on the control's own
            // thread.
            return 1;
        }
    }

    public static class Kernel
    {
        public static void CopyMemory(IntPtr dest, IntPtr src, int length)
        {
            // Reading all of the source before writing means overlapping ranges still copy
            // correctly.
            byte[] buffer = new byte[length];
            Marshal.Copy(src, buffer, 0, length);
            Marshal.Copy(buffer, 0, dest, length);
        }
    }
}
