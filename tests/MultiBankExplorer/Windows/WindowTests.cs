/*
 * Drives the user dictionary, bookcase and main windows through their private fields and handlers,
 * with message boxes answered by MbeTest.Answer. One test follows a user dictionary from creation
 * through editing, a reread from its file, a search, text export and removal. Another moves books
 * in the bookcase window, and the last searches in the main window and shows the chosen hit. The
 * constructor removes any user dictionaries, so each test starts with none.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MultiBankExplorer;
using MultiBankExplorer.Data;
using MultiBankExplorer.Presentation;
using Xunit;

namespace MbeTests
{
    [Collection("MultiBankExplorer")]
    public class WindowTests : MbeTest
    {
        public WindowTests(MbeFolder folder) : base(folder)
        {
            if (Directory.Exists(UserDictionaries.DictionariesDir))
                Directory.Delete(UserDictionaries.DictionariesDir, true);
            MbeApp.userDictionaries = new UserDictionaries();
        }

        static T Field<T>(object o, string name)
        {
            // Only private instance fields declared on the object's runtime type are found.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        // Runs a window's private or protected event handler.
        static void Call(object o, string handler)
        {
            // The handler must take (object, EventArgs); it gets a null sender.
            o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, EventArgs.Empty });
        }

        static string Keywords(UserDict dictionary)
        {
            // Lists the keywords as index=translation in stored order.
            return String.Join(",", dictionary.UserDictionaryKeywords.Cast<UserKeyword>().Select(k => k.Index + "=" + k.Translation));
        }

        [Fact]
        public void UserDictionaryIsCreatedOnceEditedSearchedSavedAndDeleted()
        {
            Book book = MbeApp.userDictionaries.CreateDictionary("Mine", "en");
            Assert.Equal("Mine", book.Name);
            // A second dictionary with the same name shows a message box and returns null, leaving
            // one dictionary.
            Assert.Null(Answer(DialogResult.OK, () => MbeApp.userDictionaries.CreateDictionary("Mine", "cs")));
            UserDict mine = (UserDict)Assert.Single(MbeApp.userDictionaries.Dictionaries);
            MbeApp.userDictionaries.SelectedUserDictionary = mine;

            int changes = 0;
            EventHandler changed = (s, e) => changes++;
            UserDict.UserKeywordsChanged += changed;
            mine.AddKeyword("kocour", "tomcat");
            mine.AddKeyword("zelva", "turtle");
            mine.EditedKeywordIndex = 0;
            using (EditUserKeywordToolWindow edit = new EditUserKeywordToolWindow("kocour", "tomcat"))
            {
                edit.Controls["newUserKeywordKeywordTxtBox"].Text = " ";   // an empty keyword is refused
                Answer(DialogResult.OK, () => { Call(edit, "newUserKeywordAddBtn_Click"); return 0; });
                edit.Controls["newUserKeywordKeywordTxtBox"].Text = "kocour";
                edit.Controls["newUserKeywordTranslationTxtBox"].Text = "male cat";
                Call(edit, "newUserKeywordAddBtn_Click");
            }
            // The handler is removed before the count is checked, so later changes are not
            // counted; the four events come from the two adds and the edit.
            UserDict.UserKeywordsChanged -= changed;
            Assert.Equal(4, changes);

            // the file as another start reads it: listed from the folder, found by the search
            UserDict reread = (UserDict)new UserDictionaries().Dictionaries[0];
            reread.LoadKeywords();
            // The edited keyword comes back after zelva, with its new translation.
            Assert.Equal("zelva=turtle,kocour=male cat", Keywords(reread));
            // Adding the book to the open books lets the search reach the dictionary.
            MbeApp.bookcase.ActiveBooks.Add(book);
            MbeApp.appSearcher.Search("kocour", null);
            Assert.Equal("male cat", MbeApp.appSearcher.currentUserKeyword.Translation);

            reread.RemoveKeyword(0);
            // The export goes to the working folder, one tab-separated keyword and translation per
            // line.
            reread.SaveToTextFile("mine.txt");
            Assert.Equal("kocour\tmale cat" + Environment.NewLine, File.ReadAllText("mine.txt"));

            using (Form owner = new Form())
            using (UserDictionariesToolWindow window = new UserDictionariesToolWindow())
            {
                owner.Show();
                window.Show(owner);
                ListBox list = (ListBox)window.Controls["userDictionariesDictionariesListBox"];
                list.SelectedIndex = 0;
                Assert.Equal("kocour", ((ListBox)window.Controls["userDictionariesKeywordsListBox"]).Items[0]);
                // Yes answers the removal question; the dictionary, its open book and its file are
                // all removed.
                Answer(DialogResult.Yes, () => { Call(window, "userDictionariesRemoveBtn_Click"); return 0; });
                Assert.Empty(list.Items);
            }
            Assert.Empty(MbeApp.userDictionaries.Dictionaries);
            Assert.DoesNotContain(book, MbeApp.bookcase.ActiveBooks.Cast<Book>());
            Assert.False(File.Exists(book.FileName));

            // the closed window no longer follows keyword changes
            MbeApp.userDictionaries.CreateDictionary("Other", "cs");
            ((UserDict)MbeApp.userDictionaries.Dictionaries[0]).AddKeyword("pes", "dog");
        }

        [Fact]
        public void BookcaseWindowMovesTheSelectedBookAndSelectsByListIndex()
        {
            int closings = 0;
            EventHandler closing = (s, e) => closings++;
            BookcaseToolWindow.ToolWindowFormClosing += closing;
            using (Form owner = new Form())
            using (BookcaseToolWindow window = new BookcaseToolWindow())
            {
                owner.Show();
                window.Show(owner);
                ListBox open = Field<ListBox>(window, "bookcaseActiveBooksLstBox");
                ListBox closed = Field<ListBox>(window, "bookcaseAvailableBooksLstBox");
                // Joins the open items, the closed items and the two selected indexes written back
                // to back, so "1-1" means open 1 and closed -1, and "00" means both 0.
                Func<string> lists = () => String.Join(",", open.Items.Cast<string>()) + "|" + String.Join(",", closed.Items.Cast<string>())
                    + "|" + open.SelectedIndex + closed.SelectedIndex;
                Assert.Equal("English-Czech,Czech-English||1-1", lists());

                open.SelectedIndex = 0;
                Call(window, "bookcaseDownBtn_Click");   // the selection follows the book
                Assert.Equal("Czech-English,English-Czech||1-1", lists());
                Call(window, "bookcaseUpBtn_Click");
                // Up on index 1 moves English-Czech back to the top, with selection 0.
                Assert.Equal("English-Czech,Czech-English||0-1", lists());

                Call(window, "bookcaseToAvailableBooksBtn_Click");
                Assert.Equal("Czech-English|English-Czech|00", lists());
                Call(window, "bookcaseToAvailableBooksBtn_Click");   // the last bundled book stays
                Assert.Equal("Czech-English|English-Czech|00", lists());

                Call(window, "bookcaseToActiveBooksBtn_Click");
                Assert.Equal("Czech-English,English-Czech||1-1", lists());
                // With the available list empty, the move button is disabled.
                Assert.False(Field<Button>(window, "bookcaseToActiveBooksBtn").Enabled);
                // Priorities follow the final positions, 0 and 1.
                Assert.Equal(new byte[] { 0, 1 }, MbeApp.bookcase.ActiveBooks.Cast<Book>().Select(b => b.Priority));
                window.Close();
            }
            BookcaseToolWindow.ToolWindowFormClosing -= closing;
            // Close raised the event once; disposing the closed window does not raise it again.
            Assert.Equal(1, closings);
        }

        [Fact]
        public void MainWindowListsTheFoundKeywordsAndShowsTheChosenOne()
        {
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                Field<TextBox>(window, "keywordTxtBox").Text = "kos";
                Field<Button>(window, "searchBtn").PerformClick();
                ListBox list = Field<ListBox>(window, "resultListBox");
                WebBrowser browser = Field<WebBrowser>(window, "entryBrowser");
                // Repeated titles are collapsed before comparing; the first hit, kos, is the one
                // shown.
                Assert.Equal(new[] { "kos", "koš" }, list.Items.Cast<string>().Distinct());
                Assert.Contains("blackbird", browser.DocumentText);
                // kos comes from Czech-English, whose opposite book is English-Czech.
                Assert.Equal("English-Czech", Field<Label>(window, "oppositeBookLbl").Text);

                // Selecting koš in the list shows its entry without another search.
                list.SelectedIndex = list.Items.IndexOf("koš");
                Assert.Contains("basket", browser.DocumentText);
            }
        }
    }
}
