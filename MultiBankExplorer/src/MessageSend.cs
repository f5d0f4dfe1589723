/*
 * Sends data and window messages to other running processes through user32. SendWord puts a
 * null-terminated string into a WM_COPYDATA message for a window found by its title, and keeps the
 * string and the structure pinned until the synchronous send returns. SendEvent sends a bare
 * message ID to the main window of each process with the given name, and BringAppToForward raises
 * those windows.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace MultiBankExplorer
{
    class MessageSend
    {
        /// <summary>
        /// Laid out like the Win32 COPYDATASTRUCT: a caller-defined value, a byte count and a
        /// pointer to the data.
        /// </summary>
        internal struct COPYDATASTRUCT
        {
            internal IntPtr dwData;
            internal int cbData;
            internal IntPtr lpData;
        }

        static int WM_COPYDATA = 74;
        internal static int WM_CLOSE = 0x0010;
        [System.Runtime.InteropServices.DllImport("user32", EntryPoint = "SendMessageA")]
        private static extern int SendMessage(IntPtr Hwnd, int wMsg, int wParam, IntPtr lParam);

        private System.Collections.Generic.List<GCHandle> pinned = new System.Collections.Generic.List<GCHandle>();

        /// <summary>
        /// The object stays pinned, so the address stays valid, until SendWord has sent its
        /// messages and frees the handles.
        /// </summary>
        private IntPtr VarPtr(object e)
        {
            GCHandle GC = GCHandle.Alloc(e, GCHandleType.Pinned);
            IntPtr GCH = GC.AddrOfPinnedObject();
            pinned.Add(GC);
            return GCH;
        }

        internal void SendWord(string word)
        {
            SendWord("TelviLixMenu", word);
        }

        internal void SendWord(string app, string word)
        {
            COPYDATASTRUCT CD;
            CD = new COPYDATASTRUCT();
            // cbData counts the bytes of the UTF-16 string including the terminator; for example,
            // "abc" becomes 4 chars and 8 bytes.
            string st = word + "\0";
            CD.dwData = (IntPtr)1351;
            CD.lpData = this.VarPtr(st);
            CD.cbData = st.Length * 2;
            // Nejprve vyhledame odpovedni okno.
            EnumWindows ew = new EnumWindows();
            ew.GetWindows();
            EnumWindowsCollection ewc = ew.Items;
            IntPtr hWnd = IntPtr.Zero;

            // The last visible window whose title matches one of the listed cases wins. If none
            // matches, hWnd stays IntPtr.Zero.
            foreach (EnumWindowsItem item in ewc)
            {
                if (item.Visible)
                {
                    switch (item.Text)
                    {
                        case "Hlavní menu":
                        case "Menu hry":
                        case "O Programu":
                        case "Lehčí hry":
                        case "Těžší hry":
                            hWnd = item.Handle;
                            break;
                    }
                }
            }

            Process[] prs = Process.GetProcessesByName(app);

            if (prs.Length > 0)
            {
                foreach (Process p in prs)
                {
                    // The structure is boxed and pinned for each send. Every send goes to the hWnd
                    // found above, once for each process with the given name.
                    SendMessage(hWnd, WM_COPYDATA, 0, this.VarPtr(CD));
                }
            }
            // SendMessage returns only after the receiver has handled the message, so the pinned
            // buffers can be freed at this point.
            foreach (GCHandle pin in pinned)
                pin.Free();
            pinned.Clear();

        }

        internal void SendEvent(string app, int eventConst)
        {
            EnumWindows ew = new EnumWindows();
            ew.GetWindows();
            Process[] prs = Process.GetProcessesByName(app);

            if (prs.Length > 0)
            {
                foreach (Process p in prs)
                {
                    // With WM_CLOSE as eventConst, this asks each main window to close.
                    SendMessage(p.MainWindowHandle, eventConst, 0, IntPtr.Zero);
                }
            }
        }

        [System.Runtime.InteropServices.DllImport("user32")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Brings the main window of every process named app to the front.
        /// </summary>
        internal void BringAppToForward(string app)
        {
            foreach (Process p in Process.GetProcessesByName(app))
                SetForegroundWindow(p.MainWindowHandle);
        }
    }
}
