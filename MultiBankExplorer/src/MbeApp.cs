using MultiBankExplorer.Data;
using MultiBankExplorer.Logic;
using TelviLix.Properties;

namespace MultiBankExplorer
{
    /// <summary>
    /// Objects shared by the whole program. bookcase and userDictionaries read their files
    /// relative to the working folder, so they are set at the start, once that folder is the
    /// program's.
    /// </summary>
    static class MbeApp
    {
        internal static Settings settings = Settings.Default;
        internal static Bookcase bookcase;
        internal static UserDictionaries userDictionaries;
        internal static AppSearcher appSearcher = new AppSearcher();
        internal static AppHtmlParser appHtmlParser = new AppHtmlParser();
        internal static MultimediaDataLoader multimediaDataLoader = new MultimediaDataLoader();
        internal static XslStylesheet xslStylesheet = new XslStylesheet();

        [System.STAThread]
        static void Main(string[] args)
        {
            System.IO.Directory.SetCurrentDirectory(System.AppDomain.CurrentDomain.BaseDirectory);
            System.Windows.Forms.Application.EnableVisualStyles();
            bookcase = Bookcase.Instance;
            OpenNewBooks();
            userDictionaries = new UserDictionaries();
            System.Windows.Forms.Application.Run(new Presentation.MainWindow());
        }

        /// <summary>
        /// Each book file that Books.xml does not name is opened the way the Bookcase window opens
        /// a closed book, ahead of the user dictionaries, and the bookcase is saved.
        /// </summary>
        internal static void OpenNewBooks()
        {
            if (bookcase.NewBooks.Count == 0) return;
            foreach (Book book in bookcase.NewBooks)
            {
                book.Priority = (byte)bookcase.AvailableBooks.Count;
                bookcase.AvailableBooks.Add(book);
                bookcase.SelectedBook = book;
                bookcase.MoveToActiveBooks();
            }
            for (int i = 0; i < bookcase.ActiveBooks.Count; i++)
                ((Book)bookcase.ActiveBooks[i]).Priority = (byte)i;
            bookcase.SaveBooks();
        }
    }
}
