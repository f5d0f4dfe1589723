/*
 * Builds the dictionary's main form, with every control laid on a gradient panel, and connects it
 * to the shared searcher, bookcase and theme data. A search from the keyword box goes to
 * MbeApp.appSearcher, either whole or word by word. Results come back through the searcher's
 * events rather than as return values: DataToDisplay fills the result list, and the visualize
 * events show an entry. The results list and resultListBox stay index-aligned, so selecting a line
 * can show the same Keyword or UserKeyword again. The theme buttons add the shown entry to, or
 * remove a line from, the theme named in the theme box.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using MultiBankExplorer.Data;
using MultiBankExplorer.Logic;

namespace MultiBankExplorer.Presentation
{
    /// <summary>
    /// The main window: keyword box and search, the found keywords, the shown entry and its
    /// opposite book, the tool window buttons and one theme's keyword list.
    /// </summary>
    internal class MainWindow : Form
    {
        private GraphicsPanel panel = new GraphicsPanel();
        private TextBox keywordTxtBox = new TextBox();
        private Button searchBtn = new Button();
        private CheckBox wordByWordChckBox = new CheckBox();
        private ListBox resultListBox = new ListBox();
        private WebBrowser entryBrowser = new WebBrowser();
        private Label oppositeBookLbl = new Label();
        private Button bookcaseBtn = new Button();
        private Button userDictionariesBtn = new Button();
        private TextBox themeTxtBox = new TextBox();
        private Button themeAddBtn = new Button();
        private Button themeRemoveBtn = new Button();
        private ListBox themeListBox = new ListBox();

        // The listed Keyword and UserKeyword objects, in resultListBox order.
        private ArrayList results = new ArrayList();
        /// <summary>
        /// The entry now in the browser. ShowKeyword and ShowUserKeyword each set one of these two
        /// fields and clear the other, and themeAddBtn_Click adds whichever of the two is set.
        /// </summary>
        private Keyword shownKeyword;
        private UserKeyword shownUserKeyword;
        /// <summary>
        /// Set by LoadTheme. It stays null until a non-blank name is entered and becomes null again
        /// after a blank one, which makes the remove button do nothing.
        /// </summary>
        private Theme theme;
        /// <summary>
        /// The last tool windows shown. A second click brings them forward instead of opening
        /// another, and a new one replaces them once the old one has been closed and disposed.
        /// </summary>
        private Form bookcaseWindow;
        private Form userDictionariesWindow;

        internal MainWindow()
        {
            this.Text = "Dictionary";
            this.ClientSize = new Size(900, 600);
            panel.Dock = DockStyle.Fill;
            panel.EdgeRadius = 15;
            panel.ColorTop = Color.FromArgb(194, 232, 239);
            panel.ColorBottom = Color.FromArgb(115, 138, 150);
            this.Controls.Add(panel);
            Place(keywordTxtBox, 15, 15, 250, 20, null);
            Place(searchBtn, 275, 13, 90, 24, "Search");
            Place(wordByWordChckBox, 375, 15, 150, 22, "Word by word");
            Place(resultListBox, 15, 45, 250, 320, null);
            Place(bookcaseBtn, 15, 372, 120, 24, "Bookcase");
            Place(userDictionariesBtn, 145, 372, 120, 24, "User dictionaries");
            Place(themeTxtBox, 15, 410, 250, 20, null);
            Place(themeAddBtn, 15, 436, 120, 24, "Add to theme");
            Place(themeRemoveBtn, 145, 436, 120, 24, "Remove");
            Place(themeListBox, 15, 466, 250, 120, null);
            Place(entryBrowser, 275, 45, 610, 515, null);
            Place(oppositeBookLbl, 275, 566, 610, 20, "");
            // The page is loaded first, so that DocumentText has a document to go into.
            entryBrowser.Navigate(new Uri("about:blank"), false);
            wordByWordChckBox.BackColor = Color.Transparent;
            oppositeBookLbl.BackColor = Color.Transparent;

            searchBtn.Click += delegate { Search(); };
            keywordTxtBox.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                // SuppressKeyPress keeps the Enter from reaching the text box as a keystroke after
                // the search is started.
                if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; Search(); }
            };
            resultListBox.SelectedIndexChanged += resultListBox_SelectedIndexChanged;
            // The field takes whatever ShowToolWindow returns, whether that is a new window or the
            // existing one.
            bookcaseBtn.Click += delegate { bookcaseWindow = ShowToolWindow(bookcaseWindow, () => new BookcaseToolWindow()); };
            userDictionariesBtn.Click += delegate { userDictionariesWindow = ShowToolWindow(userDictionariesWindow, () => new UserDictionariesToolWindow()); };
            themeTxtBox.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; LoadTheme(); }
            };
            themeAddBtn.Click += themeAddBtn_Click;
            themeRemoveBtn.Click += themeRemoveBtn_Click;

            // Search results arrive only through these events, so they must be subscribed before
            // the first search can show anything.
            MbeApp.appSearcher.DataToDisplay += appSearcher_DataToDisplay;
            MbeApp.appSearcher.DataToVisualize += appSearcher_DataToVisualize;
            MbeApp.appSearcher.UserDataToVisualize += appSearcher_UserDataToVisualize;
            // The bookcase (with any new or moved user dictionary) is saved whenever a tool window closes.
            BookcaseToolWindow.ToolWindowFormClosing += delegate { MbeApp.bookcase.SaveBooks(); };
            UserDictionariesToolWindow.ToolWindowFormClosing += delegate { MbeApp.bookcase.SaveBooks(); };
        }

        /// <summary>
        /// A null text leaves the control's own text untouched, while an empty string, as for the
        /// opposite-book label, clears it. Each control is added to the panel, so the transparent
        /// check box and label show the panel's gradient.
        /// </summary>
        private void Place(Control control, int x, int y, int width, int height, string text)
        {
            control.SetBounds(x, y, width, height);
            if (text != null)
            {
                control.Text = text;
            }
            panel.Controls.Add(control);
        }

        private void Search()
        {
            // The text goes to the searcher untrimmed. Only the whole-text search also receives
            // this window.
            if (wordByWordChckBox.Checked)
            {
                MbeApp.appSearcher.SplittedWordsSearch(keywordTxtBox.Text);
            }
            else
            {
                MbeApp.appSearcher.Search(keywordTxtBox.Text, this);
            }
        }

        /// <summary>
        /// Lists every found keyword; the first hit is already shown through DataToVisualize.
        /// </summary>
        private void appSearcher_DataToDisplay(object sender, DataToDisplayEventArgs e)
        {
            SearchedIndexes found = e.SearchedIndexes;
            results.Clear();
            resultListBox.Items.Clear();
            // The five lists are joined in a fixed order, and a null list is skipped. For example,
            // two primaries and one user keyword give results indexes 0 and 1 for the Keywords and
            // 2 for the UserKeyword, matching the list box lines.
            foreach (ArrayList list in new ArrayList[] { found.primaries, found.users, found.phrases, found.amendments, found.translations })
            {
                if (list == null)
                {
                    continue;
                }
                foreach (object item in list)
                {
                    results.Add(item);
                    // Any item that is not a Keyword is cast to UserKeyword. The box shows the
                    // Title or Index text, while results keeps the object itself.
                    resultListBox.Items.Add(item is Keyword ? ((Keyword)item).Title : ((UserKeyword)item).Index);
                }
            }
        }

        private void appSearcher_DataToVisualize(object sender, DataToVisualizeEventArgs e)
        {
            ShowKeyword(e.VisualizedKeyword, e.MarkedTextTag, e.MarkedText);
        }

        private void appSearcher_UserDataToVisualize(object sender, UserDataToVisualizeEventArgs e)
        {
            ShowUserKeyword(e.VisualizedKeyword);
        }

        private void resultListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and then nothing is shown.
            if (resultListBox.SelectedIndex >= 0)
            {
                object item = results[resultListBox.SelectedIndex];
                if (item is Keyword)
                {
                    // A keyword picked from the list is shown without the marked text that the
                    // searcher supplies for the first hit.
                    ShowKeyword((Keyword)item, null, null);
                }
                else
                {
                    ShowUserKeyword((UserKeyword)item);
                }
            }
        }

        private void ShowKeyword(Keyword keyword, string markedTextTag, string markedText)
        {
            shownKeyword = keyword;
            shownUserKeyword = null;
            // A null result from the formatter is shown as an empty page rather than left as the
            // previous entry.
            entryBrowser.DocumentText = AppDataFormater.DataToXml(keyword, markedTextTag, markedText) ?? "";
            Book oppositeBook = MbeApp.bookcase.FindOppositeBook(keyword.KeywordBook);
            // The label names the book that the bookcase gives as opposite to the keyword's book,
            // and is emptied when there is none.
            oppositeBookLbl.Text = oppositeBook != null ? oppositeBook.Name : "";
        }

        private void ShowUserKeyword(UserKeyword keyword)
        {
            shownKeyword = null;
            shownUserKeyword = keyword;
            entryBrowser.DocumentText = AppDataFormater.UserDataToXml(keyword) ?? "";
            oppositeBookLbl.Text = "";
        }

        /// <summary>
        /// Shows the tool window, owned by this one; an open one is brought forward instead.
        /// </summary>
        private Form ShowToolWindow(Form window, Func<Form> create)
        {
            // A window shown modelessly is disposed when the user closes it, so IsDisposed tells
            // that a new one must be made. Show(this) makes this form the owner, so the tool
            // window stays above it.
            if (window == null || window.IsDisposed)
            {
                window = create();
                window.Show(this);
            }
            window.Activate();
            return window;
        }

        /// <summary>
        /// Opens the theme named in the theme box (created when new) and lists its keywords.
        /// </summary>
        private void LoadTheme()
        {
            // The theme is reset before the name is checked, so a blank box leaves no theme open
            // and an empty list.
            theme = null;
            themeListBox.Items.Clear();
            if (themeTxtBox.Text.Trim().Length > 0)
            {
                // Every call makes a new Theme from the trimmed name and loads its keywords again.
                theme = new Theme(themeTxtBox.Text.Trim());
                theme.LoadKeywords();
                FillThemeList();
            }
        }

        private void FillThemeList()
        {
            themeListBox.Items.Clear();
            // The list positions follow the order of UserThemeKeywords. themeRemoveBtn_Click
            // relies on this when it passes SelectedIndex to RemoveKeyword.
            foreach (UserThemeKeyword keyword in theme.UserThemeKeywords)
            {
                themeListBox.Items.Add(keyword.Index);
            }
        }

        private void themeAddBtn_Click(object sender, EventArgs e)
        {
            // The theme is reloaded from the box first, so the entry goes into the theme named
            // there now, even if the name was changed without pressing Enter.
            LoadTheme();
            if (theme != null)
            {
                if (shownKeyword != null)
                {
                    theme.AddCurrentKeyword(shownKeyword);
                }
                else
                {
                    theme.AddCurrentKeyword(shownUserKeyword);
                }
                FillThemeList();
            }
        }

        private void themeRemoveBtn_Click(object sender, EventArgs e)
        {
            // Removal uses the theme opened last and a list position, with no reload, so the list
            // and the theme's keywords stay aligned.
            if (theme != null && themeListBox.SelectedIndex >= 0)
            {
                theme.RemoveKeyword(themeListBox.SelectedIndex);
                FillThemeList();
            }
        }
    }
}
