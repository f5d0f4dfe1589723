/*
 * Tests the bookcase in the scratch folder. It covers moving books between the open and available
 * lists, their priorities, saving Books.xml and reading it back through a fresh Bookcase, picking
 * up book files the settings do not list, and a theme's saved keyword list. Each test starts from
 * the shipped Books.xml, which MbeTest's constructor restores.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MultiBankExplorer;
using MultiBankExplorer.Data;
using MultiBankExplorer.Logic;
using Xunit;

namespace MbeTests
{
    [Collection("MultiBankExplorer")]
    public class BookcaseTests : MbeTest
    {
        public BookcaseTests(MbeFolder folder) : base(folder) { }

        /// <summary>
        /// Lists each book as its name followed by its priority, e.g. "Czech-English0".
        /// </summary>
        static string Names(System.Collections.ArrayList books)
        {
            return String.Join(",", books.Cast<Book>().Select(b => b.Name + b.Priority));
        }

        [Fact]
        public void BooksMoveReorderAreSavedAndFindTheirOpposite()
        {
            Bookcase bookcase = MbeApp.bookcase;
            Book encs = (Book)bookcase.ActiveBooks[0], csen = (Book)bookcase.ActiveBooks[1];
            Assert.Same(csen, bookcase.FindOppositeBook(encs));

            bookcase.SelectedBook = csen;
            // Raises csen to the first place; after both moves it is the only open book, with
            // priority 0.
            bookcase.ChangePriority(true);
            bookcase.SelectedBook = encs;
            bookcase.MoveToAvailableBooks();
            bookcase.SelectedBook = csen;
            bookcase.MoveToAvailableBooks(); // the last bundled book stays open
            Assert.Equal("Czech-English0", Names(bookcase.ActiveBooks));
            Assert.Same(encs, bookcase.FindOppositeBook(csen));

            bookcase.SaveBooks();
            // A copy of encs under a new name is a file Books.xml does not list, so the next
            // bookcase offers it as new.
            File.Copy(encs.FileName, "Dictionaries" + Path.DirectorySeparatorChar + "encs02.mbb");
            bookcase = MbeFolder.NewBookcase();
            Assert.Equal("Czech-English0", Names(bookcase.ActiveBooks));
            Assert.Equal("English-Czech0", Names(bookcase.AvailableBooks));
            Assert.Equal("Dictionaries" + Path.DirectorySeparatorChar + "encs02.mbb", ((Book)bookcase.NewBooks[0]).FileName);

            bookcase.SelectedBook = (Book)bookcase.AvailableBooks[0];
            bookcase.MoveToActiveBooks();
            // A book moved back to the open list goes last, with the next priority, 1.
            Assert.Equal("Czech-English0,English-Czech1", Names(bookcase.ActiveBooks));
            File.Delete("Dictionaries" + Path.DirectorySeparatorChar + "encs02.mbb");
        }

        [Fact]
        public void NewBookFileIsOpenedAheadOfUserDictionariesAndSavedAtTheStart()
        {
            string encs02 = "Dictionaries" + Path.DirectorySeparatorChar + "encs02.mbb";
            File.Copy(((Book)MbeApp.bookcase.ActiveBooks[0]).FileName, encs02);
            Bookcase bookcase = MbeFolder.NewBookcase();
            // The user dictionary is added to MbeApp.bookcase, which is the same object as
            // bookcase here.
            string mine = MbeFolder.OpenUserDictionary("");

            MbeApp.OpenNewBooks();
            // The new book file is placed before the user dictionary, and priorities follow the
            // new positions.
            Assert.Equal("English-Czech0,Czech-English1,English-Czech2,Mine3", Names(bookcase.ActiveBooks));
            // A freshly read bookcase shows that the order was saved; it also becomes
            // MbeApp.bookcase, whose NewBooks the next check reads.
            Assert.Equal("English-Czech0,Czech-English1,English-Czech2,Mine3", Names(MbeFolder.NewBookcase().ActiveBooks));
            Assert.Empty(MbeApp.bookcase.NewBooks);
            File.Delete(encs02);
            File.Delete(mine);
        }

        [Fact]
        public void SettingsFileWithoutItsSectionsIsReadAsAnEmptyBookcase()
        {
            File.WriteAllText(MbeSettings.SettingsDir + "Books.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><Bookcase></Bookcase>");
            Bookcase bookcase = null;
            // Reading runs on a background thread, so a hang ends in a failed Join after ten
            // seconds instead of stopping the run.
            Thread start = new Thread(() => bookcase = MbeFolder.NewBookcase()) { IsBackground = true };

            start.Start();
            Assert.True(start.Join(10000));
            Assert.Empty(bookcase.ActiveBooks);
            // Both book files in Dictionaries are then offered as new.
            Assert.Equal(2, bookcase.NewBooks.Count);
        }

        [Fact]
        public void ThemeKeepsKeywordsSortedRefusesDuplicatesAndRemoves()
        {
            MbeApp.appSearcher.Search("pes", null);
            Keyword pes = MbeApp.appSearcher.currentKeyword;
            MbeApp.appSearcher.Search("dog", null);
            Keyword dog = MbeApp.appSearcher.currentKeyword;
            Theme theme = new Theme("Animals");
            theme.LoadKeywords();

            // The keywords are added pes first; the reload shows them sorted.
            theme.AddCurrentKeyword(pes);
            theme.AddCurrentKeyword(dog);
            // the duplicate shows a message box, answered here
            Answer(DialogResult.OK, () => { theme.AddCurrentKeyword(dog); return 0; });

            Theme reloaded = new Theme("Animals");
            reloaded.LoadKeywords();
            Assert.Equal("dog,pes", String.Join(",", reloaded.UserThemeKeywords.Cast<UserThemeKeyword>().Select(k => k.Index)));
            // Removing from the second instance and reloading the first shows that the removal was
            // written to the file.
            reloaded.RemoveKeyword(0);
            theme.LoadKeywords();
            Assert.Equal("pes", ((UserThemeKeyword)theme.UserThemeKeywords[0]).Index);
            Assert.Single(theme.UserThemeKeywords);
        }
    }
}
