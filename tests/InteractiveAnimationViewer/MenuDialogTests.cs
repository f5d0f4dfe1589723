extern alias viewer;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using viewer::InteractiveAnimationViewer;
using Xunit;

namespace ViewerTests
{
    /// <summary>
    /// MenuDialog shown over an owner window, as Program.Main shows it.
    /// </summary>
    public class MenuDialogTests
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// The user32 stand-in sits beside the viewer's exe, also where xunit's shadow copy loads it from.
        /// </summary>
        static MenuDialogTests()
        {
            string dir = Path.GetDirectoryName(typeof(MenuDialog).Assembly.Location);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libuser32.so"), Path.Combine(dir, "libuser32.so"), true);
        }

        static void Click(MenuDialog menu, string box)
        {
            object pictureBox = typeof(MenuDialog).GetField(box, Private).GetValue(menu);
            typeof(Control).GetMethod("OnClick", Private).Invoke(pictureBox, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        static MenuDialog ShowMenu(Form owner)
        {
            MenuDialog menu = new MenuDialog();
            owner.Show();
            menu.Show(owner);
            return menu;
        }

        /// <summary>
        /// A native process under the given name (a copy of sleep), found by Process.GetProcessesByName.
        /// </summary>
        static Process Companion(string dir, string name)
        {
            string path = Path.Combine(dir, name);
            File.Copy("/bin/sleep", path);
            Process p = Process.Start(new ProcessStartInfo(path, "60") { UseShellExecute = false });
            for (int i = 0; i < 50 && Process.GetProcessesByName(name).Length == 0; i++)
                Thread.Sleep(100);
            return p;
        }

        [Theory]
        [InlineData("playAgainPictureBox", true)]
        [InlineData("closePictureBox", false)]
        public void PlayAgainAndCloseCloseOnlyTheDialog(string box, bool newGame)
        {
            using (Form owner = new Form())
            {
                MenuDialog menu = ShowMenu(owner);
                bool raised = false;
                menu.PlayNewGame += delegate { raised = !menu.IsDisposed; };
                Click(menu, box);
                Assert.Equal(newGame, raised);
                Assert.True(menu.IsDisposed);
                Assert.False(owner.IsDisposed);
            }
        }

        /// <summary>
        /// A button shows its _over image on entering and releasing, its _down image while pressed
        /// and its plain image after leaving; the dialog's background paint rounds its region.
        /// </summary>
        [Fact]
        public void ButtonImagesSwapAndTheDialogIsRounded()
        {
            using (Form owner = new Form())
            {
                MenuDialog menu = ShowMenu(owner);
                PictureBox box = (PictureBox)typeof(MenuDialog).GetField("anotherGamePictureBox", Private).GetValue(menu);
                Func<string, object, int> shade = (method, args) =>
                {
                    typeof(Control).GetMethod(method, Private).Invoke(box, new[] { args });
                    return ((System.Drawing.Bitmap)box.Image).GetPixel(1, 1).R;
                };
                MouseEventArgs press = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
                Assert.Equal(new[] { 177, 120, 177, 255 }, new[] { shade("OnMouseEnter", EventArgs.Empty),
                    shade("OnMouseDown", press), shade("OnMouseUp", press), shade("OnMouseLeave", EventArgs.Empty) });

                menu.Refresh();
                Assert.False(menu.Region.IsVisible(0, 0));
                Assert.True(menu.Region.IsVisible(10, 10));
            }
        }

        /// <summary>
        /// With the menu and the dictionary running, each action messages them through
        /// UnmanagedMethods (MessageSend over user32) and closes the owner; end of work also
        /// closes it when neither runs.
        /// </summary>
        [Theory]
        [InlineData("anotherGamePictureBox", true)]
        [InlineData("showDictionaryPictureBox", true)]
        [InlineData("endOfWorkPictureBox", true)]
        [InlineData("endOfWorkPictureBox", false)]
        public void ActionClosesTheOwner(string box, bool running)
        {
            string dir = Path.Combine(Path.GetTempPath(), "viewer-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Process[] companions = running ? new[] { Companion(dir, "TelviLixMenu"), Companion(dir, "TelviLix") } : new Process[0];
            try
            {
                Form owner = new Form();
                Click(ShowMenu(owner), box);
                Assert.True(owner.IsDisposed);
            }
            finally
            {
                foreach (Process p in companions)
                {
                    p.Kill();
                    p.WaitForExit();
                }
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// COPYDATASTRUCT is laid out as Win32's (ULONG_PTR, DWORD, PVOID) and VarPtr gives the whole
        /// address of the pinned object, also above 4 GB on 64-bit.
        /// </summary>
        [Fact]
        public void CopyDataCarriesAWholePointer()
        {
            Type copyData = typeof(UnmanagedMethods.COPYDATASTRUCT);
            Assert.Equal(3 * IntPtr.Size, Marshal.SizeOf(copyData));
            Assert.Equal((IntPtr)(2 * IntPtr.Size), Marshal.OffsetOf(copyData, "lpData"));

            MethodInfo varPtr = typeof(UnmanagedMethods).BaseType.GetMethod("VarPtr", Private);
            string word = "close_all\0";
            IntPtr address = (IntPtr)varPtr.Invoke(new UnmanagedMethods(), new object[] { word });
            Assert.Equal("close_all", Marshal.PtrToStringUni(address));
        }
    }
}
