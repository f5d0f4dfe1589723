/*
 * A borderless, topmost menu dialog whose picture buttons either restart the current game or hand
 * control to companion processes. Each button shows a normal, hover or pressed image as the mouse
 * enters, presses, releases and leaves, with a hand cursor while hovered. Play again raises
 * PlayNewGame and closes only this dialog. Another game, dictionary and end of work look the
 * companion up by process name, start it or message it through UnmanagedMethods, then close the
 * owner form, so Owner must be set before these are clicked. OnPaintBackground clips the form to a
 * rounded outline.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;


namespace InteractiveAnimationViewer
{
    internal class MenuDialog : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox closePictureBox;
        private System.Windows.Forms.PictureBox nadpisPictureBox;
        private System.Windows.Forms.PictureBox backgroundPictureBox;
        private System.Windows.Forms.PictureBox playAgainPictureBox;
        private System.Windows.Forms.PictureBox anotherGamePictureBox;
        private System.Windows.Forms.PictureBox endOfWorkPictureBox;
        private System.Windows.Forms.PictureBox showDictionaryPictureBox;

        /// <summary>
        /// Raised only from playAgainPictureBox_Click, before the dialog closes.
        /// </summary>
        internal event EventHandler<EventArgs> PlayNewGame;
        /// <param name="e">Additional event data. </param>
        protected virtual void OnPlayNewGame(EventArgs e)
        {
            // The event is null when nothing has subscribed, in which case raising it does
            // nothing.
            if (PlayNewGame != null)
                PlayNewGame(this, e);
        }

        /// <summary>
        /// Inicializace diaogu.
        /// </summary>
        internal MenuDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Překreslí pozadí na zaoblené.
        /// </summary>
        /// <param name="e">PaintEventArgs</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            
            // Corner radius in pixels. For the designed 626 x 460 size the middle band is 626 x
            // 440 at y=10, the top and bottom strips are 606 x 10 starting at x=10, and each pie
            // below fills one of the four 10 x 10 corner squares left empty.
            float border_width = 10.0f;
            GraphicsPath gp = new GraphicsPath();
            //Top
            RectangleF rect_top = new RectangleF(border_width, 0, this.Width - border_width * 2.0f, border_width);
            //Middle
            RectangleF rect_middle = new RectangleF(0, border_width, this.Width, this.Height - border_width * 2.0f);
            //Bottom
            RectangleF rect_bottom = new RectangleF(border_width, this.Height - border_width, this.Width - border_width * 2.0f, border_width);
            // The three rectangles and four quarter pies touch but never overlap, which matters
            // because GraphicsPath defaults to alternate fill mode, where overlapping areas would
            // cancel into holes.
            gp.AddRectangle(rect_top);
            gp.AddRectangle(rect_middle);
            gp.AddRectangle(rect_bottom);
            //Corners
            gp.AddPie(0, 0, border_width * 2.0f, border_width * 2.0f,
                180, 90);
            // Start angles are measured clockwise from the positive x-axis and each sweep is 90
            // degrees: 180 gives the top-left quarter above, 270 top-right, 0 bottom-right, 90
            // bottom-left.
            gp.AddPie(this.Width - border_width * 2.0f, 0, border_width * 2.0f, border_width * 2.0f,
                270, 90);
            gp.AddPie(this.Width - border_width * 2.0f, this.Height - border_width * 2.0f, border_width * 2.0f, border_width * 2.0f,
                0, 90);
            gp.AddPie(0, this.Height - border_width * 2.0f, border_width * 2.0f, border_width * 2.0f,
                90, 90);
            // Setting Region clips the form to this outline, so pixels outside it are neither
            // drawn nor clickable. It is rebuilt from the current size on every background paint,
            // and the one it replaces is released.
            Region oldRegion = this.Region;
            this.Region = new Region(gp);
            gp.Dispose();
            if (oldRegion != null)
                oldRegion.Dispose();
        }

        /// <summary>
        /// Provede požadovnou akci při stisknutí tlačítka.
        /// </summary>
        /// <param name="app">název programu (bez rozšíření .exe) obsluhujícího zvolenou funkci</param>
        /// <param name="paramToSend">parametr který je zaslán programu</param>
        private void StartApp(string app, string paramToSend)
        {
            // If any process with this name is already running nothing is launched, so at most one
            // instance is started from here.
            Process[] processes = Process.GetProcessesByName(app);
            if (processes.Length <= 0)
            {
                // Start failures such as a missing executable (Win32Exception) are caught and
                // ignored, so a click that cannot launch shows nothing, and the calling handler
                // still closes the owner.
                try
                {
                    // The executable must sit beside this program: for the menu the path is the
                    // base directory followed by TelviLixMenu.exe.
                    string program = AppDomain.CurrentDomain.BaseDirectory + app + ".exe";
                    // paramToSend is passed as the whole command-line argument string of the new
                    // process.
                    ProcessStartInfo startInfo = new ProcessStartInfo(program, paramToSend);
                    Process.Start(startInfo);
                    Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                }
                catch (ObjectDisposedException)
                {
                }
                catch (System.ComponentModel.Win32Exception)
                {
                }
                catch (ArgumentException)
                {
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        private void closePictureBox_Click(object sender, EventArgs e)
        {
            // Closes only this dialog; the owner stays open and no event is raised.
            Close();
        }

        private void closePictureBox_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void closePictureBox_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

        private void closeAllBtn_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

        private void playAgainPictureBox_Click(object sender, EventArgs e)
        {
            // Raised before Close so subscribers run while this dialog still exists.
            OnPlayNewGame(new EventArgs());
            this.Close();
        }

        private void playAgainPictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
            playAgainPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.playAgain_over;
        }

        private void playAgainPictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Arrow;
            playAgainPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.playAgain;
        }

        private void anotherGamePictureBox_Click(object sender, EventArgs e)
        {
            // If the menu is not running it is started with the form name as its argument; if it
            // is running, the same name is sent to it through SendWord instead.
            Process[] ProcessesMenu = Process.GetProcessesByName(IViewerSettings.MenuProcessName);
            if (ProcessesMenu.Length <= 0)
                StartApp(IViewerSettings.MenuProcessName, "TelviLixGamesMainForm");
            else
            {
                UnmanagedMethods FindWindow_Menu = new UnmanagedMethods();
                FindWindow_Menu.SendWord(IViewerSettings.MenuProcessName, @"TelviLixGamesMainForm");
            }
            // Closing the owner also closes the forms it owns, this dialog included; a null Owner
            // makes this line throw.
            this.Owner.Close();
        }

        private void anotherGamePictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
            anotherGamePictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.anotherGame_over;
        }

        private void anotherGamePictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Arrow;
            anotherGamePictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.anotherGame;
        }

        private void showDictionaryPictureBox_Click(object sender, EventArgs e)
        {
            // Starts the dictionary with first_part if absent; otherwise its existing window is
            // brought forward rather than a second copy launched.
            Process[] ProcessesSlovnik = Process.GetProcessesByName(IViewerSettings.DictionaryProcessName);
            if (ProcessesSlovnik.Length <= 0)
                StartApp(IViewerSettings.DictionaryProcessName, "first_part");
            else
            {
                UnmanagedMethods FindWindow_Dictionary = new UnmanagedMethods();
                FindWindow_Dictionary.BringAppToForward(IViewerSettings.DictionaryProcessName);
            }
            this.Owner.Close();
        }

        private void showDictionaryPictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
            showDictionaryPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.slovnik_over;
        }

        private void showDictionaryPictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Arrow;
            showDictionaryPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.slovnik;
        }

        private void endOfWorkPictureBox_Click(object sender, EventArgs e)
        {
            //zavirani slovniku
            Process[] ProcessesSlovnik = Process.GetProcessesByName(IViewerSettings.DictionaryProcessName);
            // Unlike the other buttons this one never starts anything: the dictionary gets
            // WM_CLOSE and the menu gets close_all, each only if its process is running, before
            // the owner closes.
            if (ProcessesSlovnik.Length > 0)
            {
                UnmanagedMethods FindWindow_Dictionary = new UnmanagedMethods();
                FindWindow_Dictionary.SendEvent(IViewerSettings.DictionaryProcessName, UnmanagedMethods.WM_CLOSE);
            }

            //zavirani menu
            Process[] ProcessesMenu = Process.GetProcessesByName(IViewerSettings.MenuProcessName);
            if (ProcessesMenu.Length > 0)
            {
                UnmanagedMethods FindWindow_Menu = new UnmanagedMethods();
                FindWindow_Menu.SendWord(IViewerSettings.MenuProcessName, @"close_all");
            }



            this.Owner.Close();
        }

        private void endOfWorkPictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
            endOfWorkPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.endOfWork_over;
        }

        private void endOfWorkPictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Arrow;
            endOfWorkPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.endOfWork;
        }

        private void playAgainPictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Pressed image while held; MouseUp returns to the hover image, since the pointer is
            // usually still over the button, and MouseLeave restores the normal one.
            playAgainPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.playAgain_down;
        }

        private void playAgainPictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            playAgainPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.playAgain_over;
        }

        private void anotherGamePictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            anotherGamePictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.anotherGame_down;
        }

        private void anotherGamePictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            anotherGamePictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.anotherGame_over;
        }

        private void showDictionaryPictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            showDictionaryPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.slovnik_down;
        }

        private void showDictionaryPictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            showDictionaryPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.slovnik_over;
        }

        private void endOfWorkPictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            endOfWorkPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.endOfWork_down;
        }

        private void endOfWorkPictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            endOfWorkPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.endOfWork_over;
        }

        /// <summary>
        /// Uvolní použité prostředky.
        /// </summary>
        /// <param name="disposing">true, pokud se mají uvolnit spravované prostředky</param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so it stays null and only the
            // base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 626 x 460 borderless form whose background picture fills it, with the four
        /// 268 x 44 buttons in one column at x=346 and y=111, 163, 215 and 265. Controls added
        /// first sit on top in z-order, so the background added last lies behind everything.
        /// StartPosition is Manual, so the caller must set Location, and nadpis and the background
        /// get no handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.showDictionaryPictureBox = new System.Windows.Forms.PictureBox();
            this.endOfWorkPictureBox = new System.Windows.Forms.PictureBox();
            this.anotherGamePictureBox = new System.Windows.Forms.PictureBox();
            this.playAgainPictureBox = new System.Windows.Forms.PictureBox();
            this.nadpisPictureBox = new System.Windows.Forms.PictureBox();
            this.closePictureBox = new System.Windows.Forms.PictureBox();
            this.backgroundPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.showDictionaryPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.endOfWorkPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.anotherGamePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.playAgainPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nadpisPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.closePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.backgroundPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // showDictionaryPictureBox
            // 
            this.showDictionaryPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.showDictionaryPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.slovnik;
            this.showDictionaryPictureBox.Location = new System.Drawing.Point(346, 215);
            this.showDictionaryPictureBox.Name = "showDictionaryPictureBox";
            this.showDictionaryPictureBox.Size = new System.Drawing.Size(268, 44);
            this.showDictionaryPictureBox.TabIndex = 11;
            this.showDictionaryPictureBox.TabStop = false;
            this.showDictionaryPictureBox.MouseLeave += new System.EventHandler(this.showDictionaryPictureBox_MouseLeave);
            this.showDictionaryPictureBox.Click += new System.EventHandler(this.showDictionaryPictureBox_Click);
            this.showDictionaryPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.showDictionaryPictureBox_MouseDown);
            this.showDictionaryPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.showDictionaryPictureBox_MouseUp);
            this.showDictionaryPictureBox.MouseEnter += new System.EventHandler(this.showDictionaryPictureBox_MouseEnter);
            // 
            // endOfWorkPictureBox
            // 
            this.endOfWorkPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.endOfWorkPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.endOfWork;
            this.endOfWorkPictureBox.Location = new System.Drawing.Point(346, 265);
            this.endOfWorkPictureBox.Name = "endOfWorkPictureBox";
            this.endOfWorkPictureBox.Size = new System.Drawing.Size(268, 44);
            this.endOfWorkPictureBox.TabIndex = 10;
            this.endOfWorkPictureBox.TabStop = false;
            this.endOfWorkPictureBox.MouseLeave += new System.EventHandler(this.endOfWorkPictureBox_MouseLeave);
            this.endOfWorkPictureBox.Click += new System.EventHandler(this.endOfWorkPictureBox_Click);
            this.endOfWorkPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.endOfWorkPictureBox_MouseDown);
            this.endOfWorkPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.endOfWorkPictureBox_MouseUp);
            this.endOfWorkPictureBox.MouseEnter += new System.EventHandler(this.endOfWorkPictureBox_MouseEnter);
            // 
            // anotherGamePictureBox
            // 
            this.anotherGamePictureBox.BackColor = System.Drawing.Color.Transparent;
            this.anotherGamePictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.anotherGame;
            this.anotherGamePictureBox.Location = new System.Drawing.Point(346, 163);
            this.anotherGamePictureBox.Name = "anotherGamePictureBox";
            this.anotherGamePictureBox.Size = new System.Drawing.Size(268, 44);
            this.anotherGamePictureBox.TabIndex = 9;
            this.anotherGamePictureBox.TabStop = false;
            this.anotherGamePictureBox.MouseLeave += new System.EventHandler(this.anotherGamePictureBox_MouseLeave);
            this.anotherGamePictureBox.Click += new System.EventHandler(this.anotherGamePictureBox_Click);
            this.anotherGamePictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.anotherGamePictureBox_MouseDown);
            this.anotherGamePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.anotherGamePictureBox_MouseUp);
            this.anotherGamePictureBox.MouseEnter += new System.EventHandler(this.anotherGamePictureBox_MouseEnter);
            // 
            // playAgainPictureBox
            // 
            this.playAgainPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.playAgainPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.playAgain;
            this.playAgainPictureBox.Location = new System.Drawing.Point(346, 111);
            this.playAgainPictureBox.Name = "playAgainPictureBox";
            this.playAgainPictureBox.Size = new System.Drawing.Size(268, 44);
            this.playAgainPictureBox.TabIndex = 8;
            this.playAgainPictureBox.TabStop = false;
            this.playAgainPictureBox.MouseLeave += new System.EventHandler(this.playAgainPictureBox_MouseLeave);
            this.playAgainPictureBox.Click += new System.EventHandler(this.playAgainPictureBox_Click);
            this.playAgainPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.playAgainPictureBox_MouseDown);
            this.playAgainPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.playAgainPictureBox_MouseUp);
            this.playAgainPictureBox.MouseEnter += new System.EventHandler(this.playAgainPictureBox_MouseEnter);
            // 
            // nadpisPictureBox
            // 
            this.nadpisPictureBox.BackColor = System.Drawing.Color.FromArgb(227, 243, 246);
            this.nadpisPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.nadpis;
            this.nadpisPictureBox.Location = new System.Drawing.Point(346, 47);
            this.nadpisPictureBox.Name = "nadpisPictureBox";
            this.nadpisPictureBox.Size = new System.Drawing.Size(268, 44);
            this.nadpisPictureBox.TabIndex = 6;
            this.nadpisPictureBox.TabStop = false;
            // 
            // closePictureBox
            // 
            this.closePictureBox.BackColor = System.Drawing.Color.FromArgb(227, 243, 246);
            this.closePictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.close;
            this.closePictureBox.Location = new System.Drawing.Point(594, 12);
            this.closePictureBox.Name = "closePictureBox";
            this.closePictureBox.Size = new System.Drawing.Size(20, 20);
            this.closePictureBox.TabIndex = 5;
            this.closePictureBox.TabStop = false;
            this.closePictureBox.MouseLeave += new System.EventHandler(this.closePictureBox_MouseLeave);
            this.closePictureBox.Click += new System.EventHandler(this.closePictureBox_Click);
            this.closePictureBox.MouseEnter += new System.EventHandler(this.closePictureBox_MouseEnter);
            // 
            // backgroundPictureBox
            // 
            this.backgroundPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.backgroundPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.background;
            this.backgroundPictureBox.Location = new System.Drawing.Point(0, 0);
            this.backgroundPictureBox.Name = "backgroundPictureBox";
            this.backgroundPictureBox.Size = new System.Drawing.Size(626, 460);
            this.backgroundPictureBox.TabIndex = 7;
            this.backgroundPictureBox.TabStop = false;
            // 
            // MenuDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(227, 243, 246);
            this.ClientSize = new System.Drawing.Size(626, 460);
            this.ControlBox = false;
            this.Controls.Add(this.showDictionaryPictureBox);
            this.Controls.Add(this.endOfWorkPictureBox);
            this.Controls.Add(this.anotherGamePictureBox);
            this.Controls.Add(this.playAgainPictureBox);
            this.Controls.Add(this.nadpisPictureBox);
            this.Controls.Add(this.closePictureBox);
            this.Controls.Add(this.backgroundPictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MenuDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "NotFoundDialog";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.showDictionaryPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.endOfWorkPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.anotherGamePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.playAgainPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nadpisPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.closePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.backgroundPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
