/*
 * Shows a small tool window that creates a user dictionary from a title and a chosen language,
 * then adds the new book to the shared bookcase. Saving runs from the save button or from Enter
 * anywhere in the window. An empty or blank title stops with an error message. If the language
 * text matches no known language name, "cs" is used. The check box decides whether the book
 * becomes active, where it is appended, counted as a user book and selected, or just available.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using MultiBankExplorer.Data;

namespace MultiBankExplorer.Presentation {
    /// <summary>
    /// Okno pre tvorbu noveho uzivatelskeho slovnika
    /// </summary>
    internal class NewUserDictionaryToolWindow : Form {

        /// <summary>
        /// Vyžaduje sa objekt, v ktorom ulieva zoznam všetkých kontajnerov pre kreslenie GUI.
        /// </summary>
        private IContainer components;
        private Label newUserDictionaryTitleLbl;
        private TextBox newUserDictionaryTitleTxtBox;
        private Button newUserDictionarySaveBtn;
        private Button newUserDicionaryCancelBtn;
        /// <summary>
        /// Holds language display names, not ids; the save steps map the chosen name back to its id
        /// through the settings' language list.
        /// </summary>
        private ComboBox newUserDictionaryLanguageComboBox;
        /// <summary>
        /// Starts checked, so new dictionaries become active unless the user clears it.
        /// </summary>
        private CheckBox newUserDictionaryAmongActiveChckBox;
        private Label newUserDictionaryLanguageSelectLbl;
        /// <summary>
        /// Konštruktor okna pre tvorbu noveho uzivatelskeho slovnika
        /// </summary>
        internal NewUserDictionaryToolWindow() {
            InitializeComponent();
        }

        private void newUserDictionarySaveBtn_Click(object sender, EventArgs e) {
            if (!String.IsNullOrEmpty(newUserDictionaryTitleTxtBox.Text.Trim())) {
                string languageCode = "";
                // Matches the combo box text against display names; if several languages share a
                // name, the last one wins.
                foreach (Language lang in MbeApp.settings.AvailableLanguages) {
                    if (lang.languageName == newUserDictionaryLanguageComboBox.Text) {
                        languageCode = lang.languageId;
                    }
                }
                if (String.IsNullOrEmpty(languageCode)) {
                    languageCode = "cs";
                }

                // The untrimmed title is passed on; a null result leaves the window open so the
                // user can try again.
                Book book = MbeApp.userDictionaries.CreateDictionary(newUserDictionaryTitleTxtBox.Text, languageCode);
                if (book != null) {
                    AddUserBookForSearch(book);
                    this.Close();
                }
            }
            else {
                MessageBox.Show(String.Format(CultureInfo.CurrentCulture, TelviLix.Properties.Messages.mEmptyTitleDictionaryLong), TelviLix.Properties.Messages.mEmptyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        private void newUserDictionaryCancelBtn_Click(object sender, EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Priority is set to the book's index in the list it joins. Active books are appended at
        /// the end, which keeps them in the user-dictionary tail that the bookcase counts with
        /// ActiveUserBooksCount.
        /// </summary>
        private void AddUserBookForSearch(Book book) {
            if (newUserDictionaryAmongActiveChckBox.Checked) {
                book.Priority = (Byte)MbeApp.bookcase.ActiveBooks.Count;
                MbeApp.bookcase.ActiveBooks.Add(book);
                MbeApp.bookcase.SelectedBook = book;
                MbeApp.bookcase.ActiveUserBooksCount++;
            }
            else {
                book.Priority = (byte)MbeApp.bookcase.AvailableBooks.Count;
                MbeApp.bookcase.AvailableBooks.Add(book);
            }
        }

        /// <summary>
        /// Docks the window near the owner's right edge, 5 pixels in and 80 pixels below its top.
        /// Owner must be set before it is shown. The first language is preselected.
        /// </summary>
        private void NewUserDictionaryToolWindow_Load(object sender, EventArgs e) {
            int x, y;
            x = Owner.Location.X + Owner.Size.Width - this.Width - 5;
            y = Owner.Location.Y + 80;
            this.Location = new System.Drawing.Point(x, y);

            foreach (Language lang in MbeApp.settings.AvailableLanguages) {
                newUserDictionaryLanguageComboBox.Items.Add(lang.languageName);
            }
            if (MbeApp.settings.AvailableLanguages.Count > 0) {
                newUserDictionaryLanguageComboBox.SelectedItem = newUserDictionaryLanguageComboBox.Items[0];
            }
        }

        /// <summary>
        /// KeyPreview is on, so Escape closes the window and Enter runs the same save
        /// steps as the button from any control.
        /// </summary>
        private void NewUserDictionaryToolWindow_KeyPress(object sender, KeyPressEventArgs e) {
            // Escape is not returned from this branch, so the Enter check below still runs, but a
            // single key press cannot match both keys.
            if (e.KeyChar == (char)Keys.Escape) {
                this.Close();
            }
            if (e.KeyChar == (char)Keys.Enter) {
                if (!String.IsNullOrEmpty(newUserDictionaryTitleTxtBox.Text.Trim())) {
                    string languageCode = "";
                    foreach (Language lang in MbeApp.settings.AvailableLanguages) {
                        if (lang.languageName == newUserDictionaryLanguageComboBox.Text) {
                            languageCode = lang.languageId;
                        }
                    }
                    if (String.IsNullOrEmpty(languageCode)) {
                        languageCode = "cs";
                    }

                    Book book = MbeApp.userDictionaries.CreateDictionary(newUserDictionaryTitleTxtBox.Text, languageCode);
                    if (book != null) {
                        AddUserBookForSearch(book);
                        this.Close();
                    }
                }
                else {
                    MessageBox.Show(String.Format(CultureInfo.CurrentCulture, TelviLix.Properties.Messages.mEmptyTitleDictionaryLong), TelviLix.Properties.Messages.mEmptyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// A right-button double-click moves the window back to the position set when it loaded,
        /// next to the owner's right edge.
        /// </summary>
        private void NewUserDictionaryToolWindow_MouseDoubleClick(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                int x, y;
                x = Owner.Location.X + Owner.Size.Width - this.Width - 5;
                y = Owner.Location.Y + 80;
                this.Location = new System.Drawing.Point(x, y);
            }
        }
        /// <summary>
        /// Método Dispose de la clase
        /// </summary>
        /// <param name="disposing">Indica si se debe ejecutar disponer de los controles externos. De no ser así solo se disponen los internos</param>
        protected override void Dispose(bool disposing) {
            // Disposes the designer's component container only when called from Dispose, not from
            // the finalizer; the controls themselves are released by the base Form.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Metoda rezerovana na inicializaciu datovych clenov triedy
        /// Obsah nie je mozne menit v code editore
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewUserDictionaryToolWindow));
            this.newUserDictionaryTitleLbl = new System.Windows.Forms.Label();
            this.newUserDictionaryTitleTxtBox = new System.Windows.Forms.TextBox();
            this.newUserDictionarySaveBtn = new System.Windows.Forms.Button();
            this.newUserDicionaryCancelBtn = new System.Windows.Forms.Button();
            this.newUserDictionaryLanguageComboBox = new System.Windows.Forms.ComboBox();
            this.newUserDictionaryAmongActiveChckBox = new System.Windows.Forms.CheckBox();
            this.newUserDictionaryLanguageSelectLbl = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // newUserDictionaryTitleLbl
            // 
            resources.ApplyResources(this.newUserDictionaryTitleLbl, "newUserDictionaryTitleLbl");
            this.newUserDictionaryTitleLbl.Name = "newUserDictionaryTitleLbl";
            // 
            // newUserDictionaryTitleTxtBox
            // 
            resources.ApplyResources(this.newUserDictionaryTitleTxtBox, "newUserDictionaryTitleTxtBox");
            this.newUserDictionaryTitleTxtBox.Name = "newUserDictionaryTitleTxtBox";
            // 
            // newUserDictionarySaveBtn
            // 
            resources.ApplyResources(this.newUserDictionarySaveBtn, "newUserDictionarySaveBtn");
            this.newUserDictionarySaveBtn.Name = "newUserDictionarySaveBtn";
            this.newUserDictionarySaveBtn.UseVisualStyleBackColor = true;
            this.newUserDictionarySaveBtn.Click += new System.EventHandler(this.newUserDictionarySaveBtn_Click);
            // 
            // newUserDicionaryCancelBtn
            // 
            resources.ApplyResources(this.newUserDicionaryCancelBtn, "newUserDicionaryCancelBtn");
            this.newUserDicionaryCancelBtn.Name = "newUserDicionaryCancelBtn";
            this.newUserDicionaryCancelBtn.UseVisualStyleBackColor = true;
            this.newUserDicionaryCancelBtn.Click += new System.EventHandler(this.newUserDictionaryCancelBtn_Click);
            // 
            // newUserDictionaryLanguageComboBox
            // 
            this.newUserDictionaryLanguageComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.newUserDictionaryLanguageComboBox, "newUserDictionaryLanguageComboBox");
            this.newUserDictionaryLanguageComboBox.Name = "newUserDictionaryLanguageComboBox";
            // 
            // newUserDictionaryAmongActiveChckBox
            // 
            resources.ApplyResources(this.newUserDictionaryAmongActiveChckBox, "newUserDictionaryAmongActiveChckBox");
            this.newUserDictionaryAmongActiveChckBox.Checked = true;
            this.newUserDictionaryAmongActiveChckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.newUserDictionaryAmongActiveChckBox.Name = "newUserDictionaryAmongActiveChckBox";
            this.newUserDictionaryAmongActiveChckBox.UseVisualStyleBackColor = true;
            // 
            // newUserDictionaryLanguageSelectLbl
            // 
            resources.ApplyResources(this.newUserDictionaryLanguageSelectLbl, "newUserDictionaryLanguageSelectLbl");
            this.newUserDictionaryLanguageSelectLbl.Name = "newUserDictionaryLanguageSelectLbl";
            // 
            // NewUserDictionaryToolWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.newUserDictionaryLanguageSelectLbl);
            this.Controls.Add(this.newUserDictionaryTitleLbl);
            this.Controls.Add(this.newUserDictionaryAmongActiveChckBox);
            this.Controls.Add(this.newUserDictionaryTitleTxtBox);
            this.Controls.Add(this.newUserDictionaryLanguageComboBox);
            this.Controls.Add(this.newUserDictionarySaveBtn);
            this.Controls.Add(this.newUserDicionaryCancelBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewUserDictionaryToolWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.NewUserDictionaryToolWindow_MouseDoubleClick);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NewUserDictionaryToolWindow_KeyPress);
            this.Load += new System.EventHandler(this.NewUserDictionaryToolWindow_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
