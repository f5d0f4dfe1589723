/*
 * Tool window that lists the user dictionaries held in MbeApp.userDictionaries and the keywords of
 * the one the user selects. Choosing a dictionary makes it the shared SelectedUserDictionary and
 * loads its keywords. The keyword buttons then open modal dialogs and refill the list from that
 * shared dictionary afterwards. Removing a dictionary deletes its file and drops a same-named book
 * from the bookcase lists. The window follows UserDict.UserKeywordsChanged from construction until
 * Dispose and raises a static event when it closes.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

using MultiBankExplorer.Data;
using TelviLix.Properties;
using System.Globalization;

#endregion

namespace MultiBankExplorer.Presentation {
    /// <summary>
    /// Manages and displays a tool window, which is a specialized little window that supports the main
    /// application.
    /// <para>
    /// This window lists the user dictionaries and the keywords of the selected one.
    /// </para>
    /// </summary>
    internal class UserDictionariesToolWindow : Form {
        #region Members
        private ListBox userDictionariesDictionariesListBox;
        ToolTip mbeToolTip;
        private IContainer components;
        #endregion

        #region Events
        // Create the delegate reference.
        static EventHandler toolWindowFormClosing;

        // Define the event.
        internal static event EventHandler ToolWindowFormClosing {
            // MethodImplOptions.Synchronized on a static accessor locks on the type, so
            // subscriptions from different threads do not interleave.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { toolWindowFormClosing += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { toolWindowFormClosing -= value; }
        }

        // Wrap the event in a protected virtual method
        // to enable derived classes to raise the event.
        protected virtual void OnUserDictionariesClosing() {
            // Raise the event.
            if(toolWindowFormClosing != null) {
                // The sender is this window and the event args are null, so handlers must not read
                // e.
                toolWindowFormClosing(this, null);
            }
        }
        #endregion // EVENTS

        internal UserDictionariesToolWindow() {
            InitializeComponent();

            // Because the event is static, it keeps this form reachable until Dispose removes the
            // handler.
            UserDict.UserKeywordsChanged += new EventHandler(KeywordsChanged);
        }

        private Label userDictionariesListLbl;
        private Button userDictionariesNewBtn;
        private Button userDictionariesRemoveBtn;
        private Label userDictionariesKeywordsLbl;
        private Label userDictionariesSelectDictionaryLbl;
        private Button userDictionariesNewKeywordBtn;
        private Button userDictionariesEditKeywordBtn;
        private Button userDictionariesRemoveKeywordBtn;
        private Button userDictionariesSaveToFileBtn;
        private ListBox userDictionariesKeywordsListBox;

        private void userDictionariesDictionariesListBox_SelectedIndexChanged( object sender, EventArgs e ) {
            // The guard skips the event raised when the selection is cleared, for example when the
            // remove handler sets SelectedIndex to -1.
            if ( (userDictionariesDictionariesListBox.SelectedItem != null) &&
              (userDictionariesDictionariesListBox.SelectedIndex >= 0) ) {

                if ( MbeApp.userDictionaries.SelectedUserDictionary != null ) {
                    // The previous dictionary's keywords are cleared so that only the selected
                    // dictionary keeps its keywords in memory.
                    MbeApp.userDictionaries.SelectedUserDictionary.UserDictionaryKeywords.Clear();
                }

                // List positions match Dictionaries positions because every fill of this list box
                // walks Dictionaries in order.
                MbeApp.userDictionaries.SelectedUserDictionary = (UserDict)MbeApp.userDictionaries.Dictionaries[userDictionariesDictionariesListBox.SelectedIndex];
                MbeApp.userDictionaries.SelectedUserDictionary.LoadKeywords();

                userDictionariesKeywordsListBox.Items.Clear();
                foreach(UserKeyword k in MbeApp.userDictionaries.SelectedUserDictionary.UserDictionaryKeywords) {
                    userDictionariesKeywordsListBox.Items.Add(k.Index);
                }
                userDictionariesSelectDictionaryLbl.Visible = false;
                userDictionariesRemoveBtn.Enabled = true;
                userDictionariesKeywordsListBox.Enabled = true;
                userDictionariesNewKeywordBtn.Enabled = true;
                userDictionariesSaveToFileBtn.Enabled = true;
                // Edit and remove stay disabled until a keyword is picked, because both read the
                // keyword list's SelectedIndex.
                userDictionariesEditKeywordBtn.Enabled = false;
                userDictionariesRemoveKeywordBtn.Enabled = false;
            }
        }

        private void userDictionariesNewBtn_Click( object sender, EventArgs e ) {
            NewUserDictionaryToolWindow newUserDictionaryToolWindow = new NewUserDictionaryToolWindow();
            newUserDictionaryToolWindow.ShowDialog(this);
            newUserDictionaryToolWindow.Dispose();
            userDictionariesDictionariesListBox.Items.Clear();
            foreach ( UserDict d in MbeApp.userDictionaries.Dictionaries ) {
                userDictionariesDictionariesListBox.Items.Add(d.Name);
            }
            if ( MbeApp.userDictionaries.Dictionaries.Count > 0 ) {
                // Setting SelectedIndex raises SelectedIndexChanged, which makes the last entry
                // the selected dictionary and loads its keywords.
                userDictionariesDictionariesListBox.SelectedIndex = userDictionariesDictionariesListBox.Items.Count - 1;
            }
        }

        private void userDictionariesRemoveBtn_Click( object sender, EventArgs e ) {
            // Button2 makes No the default, so pressing Enter does not delete the dictionary.
            if ( MessageBox.Show(String.Format(CultureInfo.CurrentCulture, Messages.mConfirmationLong),
            Messages.mConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes )
            {
                FileInfo f = new FileInfo(MbeApp.userDictionaries.SelectedUserDictionary.FilePath);
                // The file is deleted before any in-memory state changes.
                f.Delete();

                int i = 0;
                int selectedIndex = -1;
                // The loop keeps the last matching position, so at most one book per list is
                // removed. If two active books share the name, only the later one goes.
                foreach ( Book b in MbeApp.bookcase.ActiveBooks ) {
                    if ( b.Name.Equals(MbeApp.userDictionaries.SelectedUserDictionary.Name) ) {
                        selectedIndex = i;
                    }
                    i++;
                }
                if ( selectedIndex != -1 )
                    MbeApp.bookcase.ActiveBooks.RemoveAt(selectedIndex);

                i = 0;
                selectedIndex = -1;
                foreach ( Book b in MbeApp.bookcase.AvailableBooks ) {
                    if ( b.Name.Equals(MbeApp.userDictionaries.SelectedUserDictionary.Name) ) {
                        selectedIndex = i;
                    }
                    i++;
                }
                if ( selectedIndex != -1 )
                    MbeApp.bookcase.AvailableBooks.RemoveAt(selectedIndex);

                MbeApp.userDictionaries.Dictionaries.RemoveAt(userDictionariesDictionariesListBox.SelectedIndex);
                MbeApp.userDictionaries.SelectedUserDictionary = null;
                userDictionariesDictionariesListBox.Items.RemoveAt(userDictionariesDictionariesListBox.SelectedIndex);
                // The resulting SelectedIndexChanged returns early through the guard, because
                // nothing is selected.
                userDictionariesDictionariesListBox.SelectedIndex = -1;
                userDictionariesKeywordsListBox.Items.Clear();
                userDictionariesSelectDictionaryLbl.Visible = true;
                userDictionariesRemoveBtn.Enabled = false;
                userDictionariesKeywordsListBox.Enabled = false;
                userDictionariesNewKeywordBtn.Enabled = false;
                userDictionariesEditKeywordBtn.Enabled = false;
                userDictionariesRemoveKeywordBtn.Enabled = false;
                userDictionariesSaveToFileBtn.Enabled = false;
            }
        }

        /// <summary>
        /// This relies on a dictionary being selected, which the enabling at dictionary selection
        /// ensures.
        /// </summary>
        private void userDictionariesNewKeywordBtn_Click( object sender, EventArgs e ) {
            NewUserKeywordToolWindow newUserKeywordToolWindow = new NewUserKeywordToolWindow();
            newUserKeywordToolWindow.ShowDialog(this);
            newUserKeywordToolWindow.Dispose();
            userDictionariesKeywordsListBox.Items.Clear();
            foreach ( UserKeyword k in MbeApp.userDictionaries.SelectedUserDictionary.UserDictionaryKeywords ) {
                userDictionariesKeywordsListBox.Items.Add(k.Index);
            }
        }

        private void userDictionariesEditKeywordBtn_Click( object sender, EventArgs e ) {
            // The position is stored on the dictionary before the dialog opens. It works because
            // the keyword list box is filled in UserDictionaryKeywords order.
            MbeApp.userDictionaries.SelectedUserDictionary.EditedKeywordIndex = userDictionariesKeywordsListBox.SelectedIndex;
            string index = ((UserKeyword)MbeApp.userDictionaries.SelectedUserDictionary.UserDictionaryKeywords[MbeApp.userDictionaries.SelectedUserDictionary.EditedKeywordIndex]).Index;
            string translation = ((UserKeyword)MbeApp.userDictionaries.SelectedUserDictionary.UserDictionaryKeywords[MbeApp.userDictionaries.SelectedUserDictionary.EditedKeywordIndex]).Translation;
            EditUserKeywordToolWindow editUserKeywordToolWindow = new EditUserKeywordToolWindow(index, translation);
            editUserKeywordToolWindow.ShowDialog(this);
            editUserKeywordToolWindow.Dispose();
            userDictionariesKeywordsListBox.Items.Clear();
            foreach ( UserKeyword k in MbeApp.userDictionaries.SelectedUserDictionary.UserDictionaryKeywords ) {
                userDictionariesKeywordsListBox.Items.Add(k.Index);
            }
        }

        private void userDictionariesRemoveKeywordBtn_Click( object sender, EventArgs e ) {
            // Unlike dictionary removal, Button1 makes Yes the default here.
            if ( MessageBox.Show(String.Format(CultureInfo.CurrentCulture, Messages.mConfirmationLong),
            Messages.mConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes )
            {
                // The list box position is passed as the dictionary's keyword position, which
                // relies on both sharing the same order.
                MbeApp.userDictionaries.SelectedUserDictionary.RemoveKeyword(userDictionariesKeywordsListBox.SelectedIndex);

                userDictionariesKeywordsListBox.Items.Clear();
                foreach ( UserKeyword k in MbeApp.userDictionaries.SelectedUserDictionary.UserDictionaryKeywords ) {
                    userDictionariesKeywordsListBox.Items.Add(k.Index);
                }
                userDictionariesEditKeywordBtn.Enabled = false;
                userDictionariesRemoveKeywordBtn.Enabled = false;
            }
        }

        private void userDictionariesSaveToFileBtn_Click( object sender, EventArgs e ) {
            if ( MbeApp.userDictionaries.SelectedUserDictionary != null ) {
                // The default name is the dictionary name, with ".txt" appended when the user
                // types no extension.
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.AddExtension = true;
                saveFileDialog.FileName = MbeApp.userDictionaries.SelectedUserDictionary.Name;
                saveFileDialog.DefaultExt = ".txt";
                // The process current directory is saved and restored because the file dialog can
                // change it while browsing.
                string currentPath = Directory.GetCurrentDirectory();
                if ( saveFileDialog.ShowDialog() == DialogResult.OK ) {
                    MbeApp.userDictionaries.SelectedUserDictionary.SaveToTextFile(saveFileDialog.FileName);
                }
                Directory.SetCurrentDirectory(currentPath);
            }
        }

        private void userDictionariesKeywordsListBox_SelectedIndexChanged( object sender, EventArgs e ) {
            // Deselecting a keyword does not disable the buttons again; the refill paths do that.
            if ( userDictionariesKeywordsListBox.SelectedItem != null ) {
                userDictionariesEditKeywordBtn.Enabled = true;
                userDictionariesRemoveKeywordBtn.Enabled = true;
            }
        }

        private void UserDictionariesToolWindow_Load( object sender, EventArgs e ) {

            // Positioning the window
            int xPos;
            int yPos;

            // This needs an Owner, so the window must be shown with an owner form. For example, an
            // owner at (100, 50) that is 800×600 and a window 200 wide give x=695, y=130 and a
            // height of 515.
            Point loc = Owner.Location;
            xPos = loc.X + Owner.Size.Width - this.Width - 5;
            yPos = Owner.Location.Y + 80;
            Location = new Point(xPos, yPos);
            Size = new Size(this.Width, Owner.Height - 85);

            foreach ( UserDict d in MbeApp.userDictionaries.Dictionaries ) {
                userDictionariesDictionariesListBox.Items.Add(d.Name);
            }



        }

        private void UserDictionariesToolWindow_KeyPress( object sender, KeyPressEventArgs e ) {
            // The form sees Escape because KeyPreview is set in InitializeComponent.
            if ( e.KeyChar == (char)Keys.Escape ) {
                Close();
            }
        }

        private void UserDictionariesToolWindow_MouseDoubleClick( object sender, MouseEventArgs e ) {
            // A right-button double-click re-docks the window against the owner using the same
            // formula as Load.
            if ( e.Button == MouseButtons.Right ) {
                int xPos;
                int yPos;

                Point loc = Owner.Location;
                xPos = loc.X + Owner.Size.Width - this.Width - 5;
                yPos = Owner.Location.Y + 80;
                Location = new Point(xPos, yPos);
                Size = new Size(this.Width, Owner.Height - 85);
            }
        }

        private void KeywordsChanged( object sender, EventArgs e ) {
            userDictionariesKeywordsListBox.Items.Clear();
            // This assumes a dictionary is selected whenever any UserDict raises the static event.
            foreach ( UserKeyword k in MbeApp.userDictionaries.SelectedUserDictionary.UserDictionaryKeywords ) {
                userDictionariesKeywordsListBox.Items.Add(k.Index);
            }
            userDictionariesEditKeywordBtn.Enabled = false;
            userDictionariesRemoveKeywordBtn.Enabled = false;
        }

        private void UserDictionariesToolWindow_FormClosing( object sender, FormClosingEventArgs e ) {
            // The static ToolWindowFormClosing event lets other code react to the window closing.
            OnUserDictionariesClosing();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if ( disposing && (components != null) ) {
                components.Dispose();
            }
            // Removing with a new delegate works because delegates compare by target and method,
            // so this detaches the handler added in the constructor.
            UserDict.UserKeywordsChanged -= new EventHandler(KeywordsChanged);
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserDictionariesToolWindow));
            this.userDictionariesDictionariesListBox = new System.Windows.Forms.ListBox();
            this.userDictionariesListLbl = new System.Windows.Forms.Label();
            this.userDictionariesNewBtn = new System.Windows.Forms.Button();
            this.userDictionariesRemoveBtn = new System.Windows.Forms.Button();
            this.userDictionariesKeywordsLbl = new System.Windows.Forms.Label();
            this.userDictionariesSelectDictionaryLbl = new System.Windows.Forms.Label();
            this.userDictionariesNewKeywordBtn = new System.Windows.Forms.Button();
            this.userDictionariesEditKeywordBtn = new System.Windows.Forms.Button();
            this.userDictionariesRemoveKeywordBtn = new System.Windows.Forms.Button();
            this.userDictionariesSaveToFileBtn = new System.Windows.Forms.Button();
            this.userDictionariesKeywordsListBox = new System.Windows.Forms.ListBox();
            this.mbeToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // userDictionariesDictionariesListBox
            // 
            resources.ApplyResources(this.userDictionariesDictionariesListBox, "userDictionariesDictionariesListBox");
            this.userDictionariesDictionariesListBox.FormattingEnabled = true;
            this.userDictionariesDictionariesListBox.Name = "userDictionariesDictionariesListBox";
            this.mbeToolTip.SetToolTip(this.userDictionariesDictionariesListBox, resources.GetString("userDictionariesDictionariesListBox.ToolTip"));
            this.userDictionariesDictionariesListBox.SelectedIndexChanged += new System.EventHandler(this.userDictionariesDictionariesListBox_SelectedIndexChanged);
            // 
            // userDictionariesListLbl
            // 
            resources.ApplyResources(this.userDictionariesListLbl, "userDictionariesListLbl");
            this.userDictionariesListLbl.Name = "userDictionariesListLbl";
            // 
            // userDictionariesNewBtn
            // 
            resources.ApplyResources(this.userDictionariesNewBtn, "userDictionariesNewBtn");
            this.userDictionariesNewBtn.Name = "userDictionariesNewBtn";
            this.mbeToolTip.SetToolTip(this.userDictionariesNewBtn, resources.GetString("userDictionariesNewBtn.ToolTip"));
            this.userDictionariesNewBtn.UseVisualStyleBackColor = true;
            this.userDictionariesNewBtn.Click += new System.EventHandler(this.userDictionariesNewBtn_Click);
            // 
            // userDictionariesRemoveBtn
            // 
            resources.ApplyResources(this.userDictionariesRemoveBtn, "userDictionariesRemoveBtn");
            this.userDictionariesRemoveBtn.Name = "userDictionariesRemoveBtn";
            this.mbeToolTip.SetToolTip(this.userDictionariesRemoveBtn, resources.GetString("userDictionariesRemoveBtn.ToolTip"));
            this.userDictionariesRemoveBtn.UseVisualStyleBackColor = true;
            this.userDictionariesRemoveBtn.Click += new System.EventHandler(this.userDictionariesRemoveBtn_Click);
            // 
            // userDictionariesKeywordsLbl
            // 
            resources.ApplyResources(this.userDictionariesKeywordsLbl, "userDictionariesKeywordsLbl");
            this.userDictionariesKeywordsLbl.Name = "userDictionariesKeywordsLbl";
            // 
            // userDictionariesSelectDictionaryLbl
            // 
            resources.ApplyResources(this.userDictionariesSelectDictionaryLbl, "userDictionariesSelectDictionaryLbl");
            this.userDictionariesSelectDictionaryLbl.Name = "userDictionariesSelectDictionaryLbl";
            // 
            // userDictionariesNewKeywordBtn
            // 
            resources.ApplyResources(this.userDictionariesNewKeywordBtn, "userDictionariesNewKeywordBtn");
            this.userDictionariesNewKeywordBtn.Name = "userDictionariesNewKeywordBtn";
            this.mbeToolTip.SetToolTip(this.userDictionariesNewKeywordBtn, resources.GetString("userDictionariesNewKeywordBtn.ToolTip"));
            this.userDictionariesNewKeywordBtn.UseVisualStyleBackColor = true;
            this.userDictionariesNewKeywordBtn.Click += new System.EventHandler(this.userDictionariesNewKeywordBtn_Click);
            // 
            // userDictionariesEditKeywordBtn
            // 
            resources.ApplyResources(this.userDictionariesEditKeywordBtn, "userDictionariesEditKeywordBtn");
            this.userDictionariesEditKeywordBtn.Name = "userDictionariesEditKeywordBtn";
            this.mbeToolTip.SetToolTip(this.userDictionariesEditKeywordBtn, resources.GetString("userDictionariesEditKeywordBtn.ToolTip"));
            this.userDictionariesEditKeywordBtn.UseVisualStyleBackColor = true;
            this.userDictionariesEditKeywordBtn.Click += new System.EventHandler(this.userDictionariesEditKeywordBtn_Click);
            // 
            // userDictionariesRemoveKeywordBtn
            // 
            resources.ApplyResources(this.userDictionariesRemoveKeywordBtn, "userDictionariesRemoveKeywordBtn");
            this.userDictionariesRemoveKeywordBtn.Name = "userDictionariesRemoveKeywordBtn";
            this.mbeToolTip.SetToolTip(this.userDictionariesRemoveKeywordBtn, resources.GetString("userDictionariesRemoveKeywordBtn.ToolTip"));
            this.userDictionariesRemoveKeywordBtn.UseVisualStyleBackColor = true;
            this.userDictionariesRemoveKeywordBtn.Click += new System.EventHandler(this.userDictionariesRemoveKeywordBtn_Click);
            // 
            // userDictionariesSaveToFileBtn
            // 
            resources.ApplyResources(this.userDictionariesSaveToFileBtn, "userDictionariesSaveToFileBtn");
            this.userDictionariesSaveToFileBtn.Name = "userDictionariesSaveToFileBtn";
            this.mbeToolTip.SetToolTip(this.userDictionariesSaveToFileBtn, resources.GetString("userDictionariesSaveToFileBtn.ToolTip"));
            this.userDictionariesSaveToFileBtn.UseVisualStyleBackColor = true;
            this.userDictionariesSaveToFileBtn.Click += new System.EventHandler(this.userDictionariesSaveToFileBtn_Click);
            // 
            // userDictionariesKeywordsListBox
            // 
            resources.ApplyResources(this.userDictionariesKeywordsListBox, "userDictionariesKeywordsListBox");
            this.userDictionariesKeywordsListBox.FormattingEnabled = true;
            this.userDictionariesKeywordsListBox.Name = "userDictionariesKeywordsListBox";
            this.mbeToolTip.SetToolTip(this.userDictionariesKeywordsListBox, resources.GetString("userDictionariesKeywordsListBox.ToolTip"));
            this.userDictionariesKeywordsListBox.SelectedIndexChanged += new System.EventHandler(this.userDictionariesKeywordsListBox_SelectedIndexChanged);
            // 
            // UserDictionariesToolWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.userDictionariesKeywordsListBox);
            this.Controls.Add(this.userDictionariesListLbl);
            this.Controls.Add(this.userDictionariesSaveToFileBtn);
            this.Controls.Add(this.userDictionariesDictionariesListBox);
            this.Controls.Add(this.userDictionariesRemoveKeywordBtn);
            this.Controls.Add(this.userDictionariesNewBtn);
            this.Controls.Add(this.userDictionariesEditKeywordBtn);
            this.Controls.Add(this.userDictionariesRemoveBtn);
            this.Controls.Add(this.userDictionariesNewKeywordBtn);
            this.Controls.Add(this.userDictionariesKeywordsLbl);
            this.Controls.Add(this.userDictionariesSelectDictionaryLbl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserDictionariesToolWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.mbeToolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.UserDictionariesToolWindow_MouseDoubleClick);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.UserDictionariesToolWindow_KeyPress);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UserDictionariesToolWindow_FormClosing);
            this.Load += new System.EventHandler(this.UserDictionariesToolWindow_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
