using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace MultiBankExplorer
{
    /// <summary>
    /// Top-level windows listed by user32 EnumWindows.
    /// </summary>
    class EnumWindows
    {
        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32", EntryPoint = "EnumWindows")]
        private static extern bool EnumTopWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        internal EnumWindowsCollection Items = new EnumWindowsCollection();

        internal void GetWindows()
        {
            Items.Clear();
            EnumTopWindows(delegate(IntPtr hWnd, IntPtr lParam)
            {
                Items.Add(new EnumWindowsItem(hWnd));
                return true;
            }, IntPtr.Zero);
        }
    }

    class EnumWindowsCollection : List<EnumWindowsItem>
    {
    }

    class EnumWindowsItem
    {
        [DllImport("user32")]
        private static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        internal IntPtr Handle;

        internal EnumWindowsItem(IntPtr handle)
        {
            Handle = handle;
        }

        internal bool Visible
        {
            get { return IsWindowVisible(Handle); }
        }

        internal string Text
        {
            get
            {
                StringBuilder text = new StringBuilder(256);
                GetWindowText(Handle, text, text.Capacity);
                return text.ToString();
            }
        }
    }
}
