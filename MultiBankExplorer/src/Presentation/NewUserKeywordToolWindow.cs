/*
 * Small tool window that adds a keyword and its translation to the selected user dictionary.
 * InitializeComponent builds the controls from resources and wires up the handlers. Editing either
 * box clears the status message, Add stores the pair and reports success, and Esc or Cancel closes
 * the window. On load and on a right double-click, the window is placed near its owner's top-right
 * corner, so it must be shown with an Owner.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing;
using System.ComponentModel;

namespace MultiBankExplorer.Presentation
{
    class NewUserKeywordToolWindow : Form
    {
        private IContainer components;
        private Label newUserKeywordKeywordLbl;
        private Label newUserKeywordTranslationLbl;
        private TextBox newUserKeywordKeywordTxtBox;
        private TextBox newUserKeywordTranslationTxtBox;
        private Button newUserKeywordCancelBtn;
        private Button newUserKeywordAddBtn;
        private StatusStrip newKeywordStatusStrip;
        private ToolStripStatusLabel newUserKeywordToolStripStatusLbl;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NewUserKeywordToolWindow));
            this.newUserKeywordKeywordLbl = new Label();
            this.newUserKeywordTranslationLbl = new Label();
            this.newUserKeywordKeywordTxtBox = new TextBox();
            this.newUserKeywordTranslationTxtBox = new TextBox();
            this.newUserKeywordCancelBtn = new Button();
            this.newUserKeywordAddBtn = new Button();
            this.newKeywordStatusStrip = new StatusStrip();
            this.newUserKeywordToolStripStatusLbl = new ToolStripStatusLabel();
            this.newKeywordStatusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // newUserKeywordKeywordLbl
            // 
            resources.ApplyResources(this.newUserKeywordKeywordLbl, "newUserKeywordKeywordLbl");
            this.newUserKeywordKeywordLbl.Name = "newUserKeywordKeywordLbl";
            // 
            // newUserKeywordTranslationLbl
            // 
            resources.ApplyResources(this.newUserKeywordTranslationLbl, "newUserKeywordTranslationLbl");
            this.newUserKeywordTranslationLbl.Name = "newUserKeywordTranslationLbl";
            // 
            // newUserKeywordKeywordTxtBox
            // 
            resources.ApplyResources(this.newUserKeywordKeywordTxtBox, "newUserKeywordKeywordTxtBox");
            this.newUserKeywordKeywordTxtBox.Name = "newUserKeywordKeywordTxtBox";
            this.newUserKeywordKeywordTxtBox.TextChanged += new EventHandler(this.newUserKeywordKeywordTxtBox_TextChanged);
            // 
            // newUserKeywordTranslationTxtBox
            // 
            resources.ApplyResources(this.newUserKeywordTranslationTxtBox, "newUserKeywordTranslationTxtBox");
            this.newUserKeywordTranslationTxtBox.Name = "newUserKeywordTranslationTxtBox";
            this.newUserKeywordTranslationTxtBox.TextChanged += new EventHandler(this.newUserKeywordTranslationTxtBox_TextChanged);
            // 
            // newUserKeywordCancelBtn
            // 
            resources.ApplyResources(this.newUserKeywordCancelBtn, "newUserKeywordCancelBtn");
            this.newUserKeywordCancelBtn.Name = "newUserKeywordCancelBtn";
            this.newUserKeywordCancelBtn.UseVisualStyleBackColor = true;
            this.newUserKeywordCancelBtn.Click += new EventHandler(this.newUserKeywordCancelBtn_Click);
            // 
            // newUserKeywordAddBtn
            // 
            resources.ApplyResources(this.newUserKeywordAddBtn, "newUserKeywordAddBtn");
            this.newUserKeywordAddBtn.Name = "newUserKeywordAddBtn";
            this.newUserKeywordAddBtn.UseVisualStyleBackColor = true;
            this.newUserKeywordAddBtn.Click += new EventHandler(this.newUserKeywordAddBtn_Click);
            // 
            // newKeywordStatusStrip
            // 
            this.newKeywordStatusStrip.Items.AddRange(new ToolStripItem[] {
                this.newUserKeywordToolStripStatusLbl});
            resources.ApplyResources(this.newKeywordStatusStrip, "newKeywordStatusStrip");
            this.newKeywordStatusStrip.Name = "newKeywordStatusStrip";
            this.newKeywordStatusStrip.SizingGrip = false;
            this.newKeywordStatusStrip.Stretch = false;
            // 
            // newUserKeywordToolStripStatusLbl
            // 
            this.newUserKeywordToolStripStatusLbl.Name = "newUserKeywordToolStripStatusLbl";
            resources.ApplyResources(this.newUserKeywordToolStripStatusLbl, "newUserKeywordToolStripStatusLbl");
            // 
            // NewUserKeywordToolWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.newKeywordStatusStrip);
            this.Controls.Add(this.newUserKeywordKeywordLbl);
            this.Controls.Add(this.newUserKeywordAddBtn);
            this.Controls.Add(this.newUserKeywordTranslationLbl);
            this.Controls.Add(this.newUserKeywordCancelBtn);
            this.Controls.Add(this.newUserKeywordKeywordTxtBox);
            this.Controls.Add(this.newUserKeywordTranslationTxtBox);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewUserKeywordToolWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.MouseDoubleClick += new MouseEventHandler(this.NewUserKeywordToolWindow_MouseDoubleClick);
            this.KeyPress += new KeyPressEventHandler(this.NewUserKeywordToolWindow_KeyPress);
            this.Load += new EventHandler(this.NewUserKeywordToolWindow_Load);
            this.newKeywordStatusStrip.ResumeLayout(false);
            this.newKeywordStatusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal NewUserKeywordToolWindow()
        {
            InitializeComponent();
        }

        private void newUserKeywordKeywordTxtBox_TextChanged(object sender, EventArgs e)
        {
            // Pokud nejake hlaseni bylo nastaveno, nyni jej vymazhu.
            if (newUserKeywordToolStripStatusLbl.Text.Length > 0)
            {
                // Remove(0) drops everything from index 0 onward, which leaves an empty status
                // text.
                newUserKeywordToolStripStatusLbl.Text = newUserKeywordToolStripStatusLbl.Text.Remove(0);
            }
        }

        private void newUserKeywordTranslationTxtBox_TextChanged(object sender, EventArgs e)
        {
            // Pokud nejake hlaseni bylo nastaveno, nyni jej vymazhu.
            if (newUserKeywordToolStripStatusLbl.Text.Length > 0)
            {
                newUserKeywordToolStripStatusLbl.Text = newUserKeywordToolStripStatusLbl.Text.Remove(0);
            }
        }

        private void newUserKeywordCancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected virtual void newUserKeywordAddBtn_Click(object sender, EventArgs e)
        {
            // Only the keyword must be non-blank after trimming. The untrimmed keyword and a
            // translation that may be empty are what get stored.
            if (!String.IsNullOrEmpty(newUserKeywordKeywordTxtBox.Text.Trim()))
            {
                MbeApp.userDictionaries.SelectedUserDictionary.AddKeyword(newUserKeywordKeywordTxtBox.Text, newUserKeywordTranslationTxtBox.Text);

                // Vymazu vstupni formular.
                newUserKeywordKeywordTxtBox.Clear();
                // The boxes are cleared before the success text is set, because each Clear fires
                // TextChanged, which would erase a message set earlier.
                newUserKeywordTranslationTxtBox.Clear();

                // Informuji o uspesnem pridani slova.
                newUserKeywordToolStripStatusLbl.Text = TelviLix.Properties.DynamicTexts.dtKeywordSuccessfullyAdded;
            }
            else
            {
                MessageBox.Show(string.Format(CultureInfo.CurrentCulture, TelviLix.Properties.Messages.mEmptyTitleDictionaryLong),
                    TelviLix.Properties.Messages.mEmptyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }

            newUserKeywordKeywordTxtBox.Focus();
        }

        /// <summary>
        /// KeyPreview is on, so the form sees Esc even while a text box has focus.
        /// </summary>
        private void NewUserKeywordToolWindow_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Zavrit okno pri stisknuti klavesy Esc.
            if (e.KeyChar == (char)Keys.Escape)
            {
                this.Close();
            }
        }

        private void NewUserKeywordToolWindow_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Umoznuji presunout okno na jinou pozici.
            if (e.Button == MouseButtons.Right)
            {
                // Applies the same position as on load, for example after the owner has moved.
                int x, y;

                Point loc = this.Owner.Location;
                x = loc.X + this.Owner.Size.Width - this.Width - 5;
                y = this.Owner.Location.Y + 80;

                this.Location = new Point(x, y);
            }
        }

        private void NewUserKeywordToolWindow_Load(object sender, EventArgs e)
        {
            int x, y;

            Point loc = this.Owner.Location;
            // For example, an owner at (100, 50) that is 800 wide, with this window 300 wide,
            // gives (595, 130): 5 px in from the owner's right edge and 80 px below its top.
            x = loc.X + this.Owner.Size.Width - this.Width - 5;
            y = this.Owner.Location.Y + 80;

            this.Location = new Point(x, y);
        }
    }
}
