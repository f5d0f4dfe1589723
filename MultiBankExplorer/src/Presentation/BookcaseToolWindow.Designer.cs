using TelviLix.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MultiBankExplorer.Presentation
{
    internal partial class BookcaseToolWindow : GraphicsForms
    {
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
            this.SuspendLayout();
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
            this.bookBrowserTop.ColorBottom = Color.FromArgb(190, 216, 235);
            this.bookBrowserTop.ColorTop = Color.FromArgb(250, 246, 206);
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
            this.bookBrowserTop.PanelHeight = 471;
            this.bookBrowserTop.PanelWidth = 232;
            resources.ApplyResources(this.bookBrowserBottom, "bookBrowserBottom");
            this.bookBrowserBottom.BackColor = Color.Transparent;
            this.bookBrowserBottom.ColorBottom = Color.FromArgb(190, 216, 235);
            this.bookBrowserBottom.ColorTop = Color.FromArgb(250, 246, 206);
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
            this.bookBrowserBottom.PanelHeight = 471;
            this.bookBrowserBottom.PanelWidth = 232;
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
            this.labelOpenBooks.ForeColor = Color.FromArgb(100, 122, 133);
            this.labelOpenBooks.Name = "labelOpenBooks";
            resources.ApplyResources(this.labelClosedBooks, "labelClosedBooks");
            this.labelClosedBooks.BackColor = Color.Transparent;
            this.labelClosedBooks.ForeColor = Color.FromArgb(100, 122, 133);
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
            this.ColorBottom = Color.FromArgb(115, 138, 150);
            this.ColorTitle = Color.FromArgb(13, 40, 60);
            this.ColorTitleBack = Color.FromArgb(64, 64, 64);
            this.ColorTitleFore = Color.MintCream;
            this.ColorTop = Color.FromArgb(194, 232, 239);
            this.Controls.Add(this.pictureBoxDownPriority);
            this.Controls.Add(this.pictureBoxUpPriority);
            this.Controls.Add(this.labelClosedBooks);
            this.Controls.Add(this.labelOpenBooks);
            this.Controls.Add(this.pictureBoxUp);
            this.Controls.Add(this.pictureBoxDown);
            this.Controls.Add(this.bookBrowserBottom);
            this.Controls.Add(this.bookBrowserTop);
            this.Controls.Add(pictureBoxClose);
            this.Controls.Add(this.pictureBoxGraficon);
            this.Controls.Add(this.bookcaseToAvailableBooksBtn);
            this.Controls.Add(this.bookcaseActiveBooksLstBox);
            this.Controls.Add(this.bookcaseToActiveBooksBtn);
            this.Controls.Add(this.bookcaseUpBtn);
            this.Controls.Add(this.bookcaseAvailableBooksLstBox);
            this.Controls.Add(this.bookcaseDownBtn);
            this.IconTitleEnable = true;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BookcaseToolWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TransparencyKey = Color.Pink;
            this.Load += new EventHandler(this.BookcaseToolWindow_Load);
            this.MouseDoubleClick += new MouseEventHandler(this.BookcaseToolWindow_MouseDoubleClick);
            this.KeyPress += new KeyPressEventHandler(this.BookcaseToolWindow_KeyPress);
            this.FormClosing += new FormClosingEventHandler(this.BookcaseToolWindow_FormClosing);
            ((ISupportInitialize)pictureBoxClose).EndInit();
            ((ISupportInitialize)this.pictureBoxGraficon).EndInit();
            ((ISupportInitialize)this.pictureBoxDown).EndInit();
            ((ISupportInitialize)this.pictureBoxUp).EndInit();
            ((ISupportInitialize)this.pictureBoxUpPriority).EndInit();
            ((ISupportInitialize)this.pictureBoxDownPriority).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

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
