using TelviLix.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MultiBankExplorer.Presentation
{
    internal partial class BookcaseToolWindow : GraphicsForms
    {
        // Methods
        internal BookcaseToolWindow()
        {
            this.InitializeComponent();
            this.bookcaseActiveBooksLstBox.Hide();
            this.bookcaseAvailableBooksLstBox.Hide();
            this.bookBrowserTop.webBrowser.Navigate(new Uri("about:blank"), false);
            this.htmlDocTop = this.bookBrowserTop.webBrowser.Document;
            this.htmlDocTop.OpenNew(true);
            this.htmlDocTop.Click += new HtmlElementEventHandler(this.htmlDocTop_Click);
            this.bookBrowserBottom.webBrowser.Navigate(new Uri("about:blank"), false);
            this.htmlDocBottom = this.bookBrowserBottom.webBrowser.Document;
            this.htmlDocBottom.OpenNew(true);
            this.htmlDocBottom.Click += new HtmlElementEventHandler(this.htmlDocBottom_Click);
            // A page that came with a new document takes the click handler over from the old one.
            this.bookBrowserTop.webBrowser.DocumentCompleted += delegate {
                if (this.htmlDocTop != this.bookBrowserTop.webBrowser.Document) {
                    this.htmlDocTop = this.bookBrowserTop.webBrowser.Document;
                    this.htmlDocTop.Click += new HtmlElementEventHandler(this.htmlDocTop_Click);
                }
            };
            this.bookBrowserBottom.webBrowser.DocumentCompleted += delegate {
                if (this.htmlDocBottom != this.bookBrowserBottom.webBrowser.Document) {
                    this.htmlDocBottom = this.bookBrowserBottom.webBrowser.Document;
                    this.htmlDocBottom.Click += new HtmlElementEventHandler(this.htmlDocBottom_Click);
                }
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.PictureBox pictureBoxClose;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BookcaseToolWindow));
            this.bookcaseActiveBooksLstBox = new System.Windows.Forms.ListBox();
            this.bookcaseUpBtn = new System.Windows.Forms.Button();
            this.bookcaseDownBtn = new System.Windows.Forms.Button();
            this.bookcaseAvailableBooksLstBox = new System.Windows.Forms.ListBox();
            this.bookcaseToActiveBooksBtn = new System.Windows.Forms.Button();
            this.bookcaseToAvailableBooksBtn = new System.Windows.Forms.Button();
            this.mbeToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pictureBoxGraficon = new System.Windows.Forms.PictureBox();
            this.bookBrowserTop = new mBEbrowser.mBEbrowserControl();
            this.bookBrowserBottom = new mBEbrowser.mBEbrowserControl();
            this.pictureBoxDown = new System.Windows.Forms.PictureBox();
            this.pictureBoxUp = new System.Windows.Forms.PictureBox();
            this.labelOpenBooks = new System.Windows.Forms.Label();
            this.labelClosedBooks = new System.Windows.Forms.Label();
            this.pictureBoxUpPriority = new System.Windows.Forms.PictureBox();
            this.pictureBoxDownPriority = new System.Windows.Forms.PictureBox();
            pictureBoxClose = new System.Windows.Forms.PictureBox();
            ((ISupportInitialize)pictureBoxClose).BeginInit();
            ((ISupportInitialize)this.pictureBoxGraficon).BeginInit();
            ((ISupportInitialize)this.pictureBoxDown).BeginInit();
            ((ISupportInitialize)this.pictureBoxUp).BeginInit();
            ((ISupportInitialize)this.pictureBoxUpPriority).BeginInit();
            ((ISupportInitialize)this.pictureBoxDownPriority).BeginInit();
            base.SuspendLayout();
            resources.ApplyResources(pictureBoxClose, "pictureBoxClose");
            pictureBoxClose.BackColor = Color.Transparent;
            pictureBoxClose.Image = Resources.btn_close;
            pictureBoxClose.Name = "pictureBoxClose";
            pictureBoxClose.TabStop = false;
            pictureBoxClose.Click += new EventHandler(this.pictureBoxClose_Click);
            this.bookcaseActiveBooksLstBox.FormattingEnabled = true;
            resources.ApplyResources(this.bookcaseActiveBooksLstBox, "bookcaseActiveBooksLstBox");
            this.bookcaseActiveBooksLstBox.Name = "bookcaseActiveBooksLstBox";
            this.mbeToolTip.SetToolTip(this.bookcaseActiveBooksLstBox, resources.GetString("bookcaseActiveBooksLstBox.ToolTip"));
            this.bookcaseActiveBooksLstBox.SelectedIndexChanged += new EventHandler(this.bookcaseActiveBooksLstBox_SelectedIndexChanged);
            this.bookcaseUpBtn.BackColor = Color.White;
            resources.ApplyResources(this.bookcaseUpBtn, "bookcaseUpBtn");
            this.bookcaseUpBtn.Name = "bookcaseUpBtn";
            this.mbeToolTip.SetToolTip(this.bookcaseUpBtn, resources.GetString("bookcaseUpBtn.ToolTip"));
            this.bookcaseUpBtn.UseVisualStyleBackColor = false;
            this.bookcaseUpBtn.Click += new EventHandler(this.bookcaseUpBtn_Click);
            this.bookcaseDownBtn.BackColor = Color.White;
            resources.ApplyResources(this.bookcaseDownBtn, "bookcaseDownBtn");
            this.bookcaseDownBtn.Name = "bookcaseDownBtn";
            this.mbeToolTip.SetToolTip(this.bookcaseDownBtn, resources.GetString("bookcaseDownBtn.ToolTip"));
            this.bookcaseDownBtn.UseVisualStyleBackColor = false;
            this.bookcaseDownBtn.Click += new EventHandler(this.bookcaseDownBtn_Click);
            this.bookcaseAvailableBooksLstBox.FormattingEnabled = true;
            resources.ApplyResources(this.bookcaseAvailableBooksLstBox, "bookcaseAvailableBooksLstBox");
            this.bookcaseAvailableBooksLstBox.Name = "bookcaseAvailableBooksLstBox";
            this.mbeToolTip.SetToolTip(this.bookcaseAvailableBooksLstBox, resources.GetString("bookcaseAvailableBooksLstBox.ToolTip"));
            this.bookcaseAvailableBooksLstBox.SelectedIndexChanged += new EventHandler(this.bookcaseAvailableBooksLstBox_SelectedIndexChanged);
            this.bookcaseToActiveBooksBtn.BackColor = Color.White;
            resources.ApplyResources(this.bookcaseToActiveBooksBtn, "bookcaseToActiveBooksBtn");
            this.bookcaseToActiveBooksBtn.Name = "bookcaseToActiveBooksBtn";
            this.mbeToolTip.SetToolTip(this.bookcaseToActiveBooksBtn, resources.GetString("bookcaseToActiveBooksBtn.ToolTip"));
            this.bookcaseToActiveBooksBtn.UseVisualStyleBackColor = false;
            this.bookcaseToActiveBooksBtn.Click += new EventHandler(this.bookcaseToActiveBooksBtn_Click);
            this.bookcaseToAvailableBooksBtn.BackColor = Color.White;
            resources.ApplyResources(this.bookcaseToAvailableBooksBtn, "bookcaseToAvailableBooksBtn");
            this.bookcaseToAvailableBooksBtn.Name = "bookcaseToAvailableBooksBtn";
            this.mbeToolTip.SetToolTip(this.bookcaseToAvailableBooksBtn, resources.GetString("bookcaseToAvailableBooksBtn.ToolTip"));
            this.bookcaseToAvailableBooksBtn.UseVisualStyleBackColor = false;
            this.bookcaseToAvailableBooksBtn.Click += new EventHandler(this.bookcaseToAvailableBooksBtn_Click);
            this.pictureBoxGraficon.BackColor = Color.Transparent;
            this.pictureBoxGraficon.Image = Resources.knihovna_grafikon;
            resources.ApplyResources(this.pictureBoxGraficon, "pictureBoxGraficon");
            this.pictureBoxGraficon.Name = "pictureBoxGraficon";
            this.pictureBoxGraficon.TabStop = false;
            this.bookBrowserTop.BackColor = Color.Transparent;
            this.bookBrowserTop.ColorBottom = Color.FromArgb(190, 0xd8, 0xeb);
            this.bookBrowserTop.ColorTop = Color.FromArgb(250, 0xf6, 0xce);
            this.bookBrowserTop.DrawBottomImage = false;
            this.bookBrowserTop.DrawOutline = true;
            this.bookBrowserTop.DrawRain = true;
            this.bookBrowserTop.EdgeRadius = 15;
            this.bookBrowserTop.Element = null;
            this.bookBrowserTop.ElementHTML = null;
            this.bookBrowserTop.ImageBottomName = "";
            this.bookBrowserTop.ListItemImage = "folder_open.png";
            resources.ApplyResources(this.bookBrowserTop, "bookBrowserTop");
            this.bookBrowserTop.Name = "bookBrowserTop";
            this.bookBrowserTop.Outline = 3;
            this.bookBrowserTop.PanelHeight = 0x1d7;
            this.bookBrowserTop.PanelWidth = 0xe8;
            resources.ApplyResources(this.bookBrowserBottom, "bookBrowserBottom");
            this.bookBrowserBottom.BackColor = Color.Transparent;
            this.bookBrowserBottom.ColorBottom = Color.FromArgb(190, 0xd8, 0xeb);
            this.bookBrowserBottom.ColorTop = Color.FromArgb(250, 0xf6, 0xce);
            this.bookBrowserBottom.DrawBottomImage = false;
            this.bookBrowserBottom.DrawOutline = true;
            this.bookBrowserBottom.DrawRain = false;
            this.bookBrowserBottom.EdgeRadius = 15;
            this.bookBrowserBottom.Element = null;
            this.bookBrowserBottom.ElementHTML = null;
            this.bookBrowserBottom.ImageBottomName = "";
            this.bookBrowserBottom.ListItemImage = "folder.png";
            this.bookBrowserBottom.Name = "bookBrowserBottom";
            this.bookBrowserBottom.Outline = 3;
            this.bookBrowserBottom.PanelHeight = 0x1d7;
            this.bookBrowserBottom.PanelWidth = 0xe8;
            this.pictureBoxDown.BackColor = Color.Transparent;
            this.pictureBoxDown.Image = Resources.btn_listovani_az;
            resources.ApplyResources(this.pictureBoxDown, "pictureBoxDown");
            this.pictureBoxDown.Name = "pictureBoxDown";
            this.pictureBoxDown.TabStop = false;
            this.pictureBoxDown.MouseLeave += new EventHandler(this.pictureBoxDown_MouseLeave);
            this.pictureBoxDown.Click += new EventHandler(this.bookcaseToAvailableBooksBtn_Click);
            this.pictureBoxDown.MouseDown += new MouseEventHandler(this.pictureBoxDown_MouseDown);
            this.pictureBoxDown.MouseUp += new MouseEventHandler(this.pictureBoxDown_MouseUp);
            this.pictureBoxDown.MouseEnter += new EventHandler(this.pictureBoxDown_MouseEnter);
            this.pictureBoxUp.BackColor = Color.Transparent;
            this.pictureBoxUp.Image = Resources.btn_listovani_za;
            resources.ApplyResources(this.pictureBoxUp, "pictureBoxUp");
            this.pictureBoxUp.Name = "pictureBoxUp";
            this.pictureBoxUp.TabStop = false;
            this.pictureBoxUp.MouseLeave += new EventHandler(this.pictureBoxUp_MouseLeave);
            this.pictureBoxUp.Click += new EventHandler(this.bookcaseToActiveBooksBtn_Click);
            this.pictureBoxUp.MouseDown += new MouseEventHandler(this.pictureBoxUp_MouseDown);
            this.pictureBoxUp.MouseUp += new MouseEventHandler(this.pictureBoxUp_MouseUp);
            this.pictureBoxUp.MouseEnter += new EventHandler(this.pictureBoxUp_MouseEnter);
            resources.ApplyResources(this.labelOpenBooks, "labelOpenBooks");
            this.labelOpenBooks.BackColor = Color.Transparent;
            this.labelOpenBooks.ForeColor = Color.FromArgb(100, 0x7a, 0x85);
            this.labelOpenBooks.Name = "labelOpenBooks";
            resources.ApplyResources(this.labelClosedBooks, "labelClosedBooks");
            this.labelClosedBooks.BackColor = Color.Transparent;
            this.labelClosedBooks.ForeColor = Color.FromArgb(100, 0x7a, 0x85);
            this.labelClosedBooks.Name = "labelClosedBooks";
            this.pictureBoxUpPriority.BackColor = Color.Transparent;
            this.pictureBoxUpPriority.Image = Resources.btn_listovani_za;
            resources.ApplyResources(this.pictureBoxUpPriority, "pictureBoxUpPriority");
            this.pictureBoxUpPriority.Name = "pictureBoxUpPriority";
            this.pictureBoxUpPriority.TabStop = false;
            this.pictureBoxUpPriority.MouseLeave += new EventHandler(this.pictureBoxUpPriority_MouseLeave);
            this.pictureBoxUpPriority.Click += new EventHandler(this.bookcaseUpBtn_Click);
            this.pictureBoxUpPriority.MouseDown += new MouseEventHandler(this.pictureBoxUpPriority_MouseDown);
            this.pictureBoxUpPriority.MouseUp += new MouseEventHandler(this.pictureBoxUpPriority_MouseUp);
            this.pictureBoxUpPriority.MouseEnter += new EventHandler(this.pictureBoxUpPriority_MouseEnter);
            this.pictureBoxDownPriority.BackColor = Color.Transparent;
            this.pictureBoxDownPriority.Image = Resources.btn_listovani_az;
            resources.ApplyResources(this.pictureBoxDownPriority, "pictureBoxDownPriority");
            this.pictureBoxDownPriority.Name = "pictureBoxDownPriority";
            this.pictureBoxDownPriority.TabStop = false;
            this.pictureBoxDownPriority.MouseLeave += new EventHandler(this.pictureBoxDownPriority_MouseLeave);
            this.pictureBoxDownPriority.Click += new EventHandler(this.bookcaseDownBtn_Click);
            this.pictureBoxDownPriority.MouseDown += new MouseEventHandler(this.pictureBoxDownPriority_MouseDown);
            this.pictureBoxDownPriority.MouseUp += new MouseEventHandler(this.pictureBoxDownPriority_MouseUp);
            this.pictureBoxDownPriority.MouseEnter += new EventHandler(this.pictureBoxDownPriority_MouseEnter);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ColorBottom = Color.FromArgb(0x73, 0x8a, 150);
            this.ColorTitle = Color.FromArgb(13, 40, 60);
            this.ColorTitleBack = Color.FromArgb(0x40, 0x40, 0x40);
            this.ColorTitleFore = Color.MintCream;
            this.ColorTop = Color.FromArgb(0xc2, 0xe8, 0xef);
            base.Controls.Add(this.pictureBoxDownPriority);
            base.Controls.Add(this.pictureBoxUpPriority);
            base.Controls.Add(this.labelClosedBooks);
            base.Controls.Add(this.labelOpenBooks);
            base.Controls.Add(this.pictureBoxUp);
            base.Controls.Add(this.pictureBoxDown);
            base.Controls.Add(this.bookBrowserBottom);
            base.Controls.Add(this.bookBrowserTop);
            base.Controls.Add(pictureBoxClose);
            base.Controls.Add(this.pictureBoxGraficon);
            base.Controls.Add(this.bookcaseToAvailableBooksBtn);
            base.Controls.Add(this.bookcaseActiveBooksLstBox);
            base.Controls.Add(this.bookcaseToActiveBooksBtn);
            base.Controls.Add(this.bookcaseUpBtn);
            base.Controls.Add(this.bookcaseAvailableBooksLstBox);
            base.Controls.Add(this.bookcaseDownBtn);
            base.IconTitleEnable = true;
            base.KeyPreview = true;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "BookcaseToolWindow";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.TransparencyKey = Color.Pink;
            base.Load += new EventHandler(this.BookcaseToolWindow_Load);
            base.MouseDoubleClick += new MouseEventHandler(this.BookcaseToolWindow_MouseDoubleClick);
            base.KeyPress += new KeyPressEventHandler(this.BookcaseToolWindow_KeyPress);
            base.FormClosing += new FormClosingEventHandler(this.BookcaseToolWindow_FormClosing);
            ((ISupportInitialize)pictureBoxClose).EndInit();
            ((ISupportInitialize)this.pictureBoxGraficon).EndInit();
            ((ISupportInitialize)this.pictureBoxDown).EndInit();
            ((ISupportInitialize)this.pictureBoxUp).EndInit();
            ((ISupportInitialize)this.pictureBoxUpPriority).EndInit();
            ((ISupportInitialize)this.pictureBoxDownPriority).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        // Fields
        private System.Windows.Forms.HtmlDocument htmlDocTop;
        private System.Windows.Forms.HtmlDocument htmlDocBottom;

        private IContainer components;
        private System.Windows.Forms.ListBox bookcaseActiveBooksLstBox;
        private System.Windows.Forms.ToolTip mbeToolTip;
        private System.Windows.Forms.Button bookcaseUpBtn;
        private System.Windows.Forms.Button bookcaseDownBtn;
        private System.Windows.Forms.ListBox bookcaseAvailableBooksLstBox;
        private System.Windows.Forms.Button bookcaseToActiveBooksBtn;
        private System.Windows.Forms.Button bookcaseToAvailableBooksBtn;
        private System.Windows.Forms.PictureBox pictureBoxGraficon;
        private mBEbrowser.mBEbrowserControl bookBrowserTop;
        private mBEbrowser.mBEbrowserControl bookBrowserBottom;
        private System.Windows.Forms.PictureBox pictureBoxDown;
        private System.Windows.Forms.PictureBox pictureBoxUp;
        private System.Windows.Forms.Label labelOpenBooks;
        private System.Windows.Forms.Label labelClosedBooks;
        private System.Windows.Forms.PictureBox pictureBoxUpPriority;
        private System.Windows.Forms.PictureBox pictureBoxDownPriority;
    }
}
