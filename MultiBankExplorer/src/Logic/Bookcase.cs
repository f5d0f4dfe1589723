/*
 * Keeps the application's one list of dictionary books, split into active books (searched, in
 * priority order), available books and new books found on disk, and saves and restores the first
 * two through a Books.xml settings file. The first access to Instance builds the object: it reads
 * Books.xml into the active and available lists, then scans the Dictionaries directory for
 * readable books that neither list holds yet. DetectBook reads each file to get its display name
 * and to decide whether it is kept at all. The move and priority methods all act on SelectedBook,
 * so callers set it first, and they rely on each active book's Priority being its index in
 * ActiveBooks.
 */
using System;
using System.IO;
using System.Collections;
using System.Globalization;
using System.Xml;
using System.Windows;
using System.Windows.Forms;
using MultiBankExplorer.Data;

namespace MultiBankExplorer.Logic {
    internal sealed class Bookcase {

        /// <summary>
        /// Ordered search list in which Priority equals the index; ChangePriority and
        /// MoveToActiveBooks treat the last activeUserBooksCount entries as user dictionaries.
        /// </summary>
        private ArrayList activeBooks;
        private ArrayList availableBooks;
        private ArrayList newBooks;

        /// <summary>
        /// Target of ChangePriority and both Move methods; none of them checks it for null.
        /// </summary>
        private Book selectedBook;
        /// <summary>
        /// Number of active books that are user dictionaries, counted by LoadBooks from the
        /// containing directory and kept up to date by the move methods and by callers through the
        /// property.
        /// </summary>
        private int activeUserBooksCount = 0;

        private static Bookcase instance;

        private static readonly object padlock = new object();
        /// <summary>
        /// Byte offsets from the start of a non-user book file at which DetectBook reads the 6-byte
        /// opposite book name and the one-byte display flag.
        /// </summary>
        private static long oppositeBookPosition = 12032;
        private static long displayBlockPosition = 12038;

        internal ArrayList ActiveBooks { get { return activeBooks; } }
        internal ArrayList AvailableBooks { get { return availableBooks; } }
        internal ArrayList NewBooks { get { return newBooks; } }
        internal Book SelectedBook { get { return selectedBook; } set { selectedBook = value; } }
        internal int ActiveUserBooksCount { get { return activeUserBooksCount; } set { activeUserBooksCount = value; } }

        /// <summary>
        /// LoadBooks must run before DetectNewBooks, because a file counts as new only if no loaded
        /// book already has the same FileName.
        /// </summary>
        private Bookcase() {
            activeBooks = new ArrayList();
            availableBooks = new ArrayList();
            newBooks = new ArrayList();
            LoadBooks();
            DetectNewBooks();
        }

        internal static Bookcase Instance {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops a second thread that waited on the lock from building another
            // one.
            get {
                if (instance == null) {
                    lock (padlock) {
                        if (instance == null) {
                            instance = new Bookcase();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Moves SelectedBook one place in ActiveBooks by removing it at its Priority and inserting
        /// it at the new index. Afterwards every active book's Priority is set back to its index.
        /// Moving down stops before the user-dictionary tail: with 5 active books and 2 user books,
        /// a book at Priority 1 may move down to 2, but one already at 2 may not.
        /// </summary>
        internal void ChangePriority(bool up) {
            if (up & selectedBook.Priority != 0) {
                activeBooks.RemoveAt(selectedBook.Priority);
                selectedBook.Priority--;
                activeBooks.Insert(selectedBook.Priority, selectedBook);

                // Removing and inserting shifts the neighbour's index, so all priorities are
                // rewritten rather than only the two that swapped.
                for (int i = 0; i < activeBooks.Count; i++) {
                    Book book = (Book)activeBooks[i];
                    book.Priority = (Byte)i;
                }
            }
            else if (!up & selectedBook.Priority < (activeBooks.Count - activeUserBooksCount - 1)) {
                activeBooks.RemoveAt(selectedBook.Priority);
                selectedBook.Priority++;
                activeBooks.Insert(selectedBook.Priority, selectedBook);

                for (int i = 0; i < activeBooks.Count; i++) {
                    Book book = (Book)activeBooks[i];
                    book.Priority = (Byte)i;
                }
            }
        }

        private void LoadBooks() {
            FileStream fs = null;
            Book book = null;

            //Usercari priecinok kontrola
            DirectoryInfo usercareDirectory = new DirectoryInfo(MbeSettings.SettingsDir);
            if (!usercareDirectory.Exists) {
                usercareDirectory.Create();
            }

            // The user's own Books.xml in the settings directory is preferred; if it is missing, a
            // Settings\Books.xml relative to the working directory is read instead, and if neither
            // exists both lists stay empty.
            string filePath = MbeSettings.SettingsDir + "Books.xml";
            FileInfo fileInfo = new FileInfo(filePath);
            if (!fileInfo.Exists) {
                filePath = "Settings" + Path.DirectorySeparatorChar + "Books.xml";
            }

            fileInfo = new FileInfo(filePath);
            if (fileInfo.Exists) {
                fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                XmlTextReader reader = new XmlTextReader(fs);
                reader.XmlResolver = null;
                try {
                    #region Load available books
                    // Skips forward to the section. If the element is missing, the loop stops at
                    // the end of the file and the list stays empty.
                    do { reader.Read(); } while (reader.Name != "AvailableBooks" && !reader.EOF);
                    // Reads nodes until the closing AvailableBooks tag. A Book element starts a
                    // new object, and its FilePath fills it in; a FilePath read before any Book
                    // element is skipped because book is still null.
                    while (reader.Read()) {
                        if (reader.MoveToContent() == XmlNodeType.EndElement && reader.Name == "AvailableBooks") { break; }
                        if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "Book") {
                            book = new Book();
                        }
                        if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "FilePath" && book != null) {
                            book.FileName = reader.ReadElementString("FilePath");

                            string oppositeBook = "";
                            Boolean displayBlocks = true;
                            book.Name = DetectBook(book.FileName, ref oppositeBook, ref displayBlocks);
                            book.OppositeBookName = oppositeBook;
                            book.DisplayBlocks = displayBlocks;

                            // Files that DetectBook cannot name (missing, wrong extension,
                            // unreadable user dictionary) are dropped, and Priority is the book's
                            // index in the list it joins.
                            if (!String.IsNullOrEmpty(book.Name)) {
                                book.Priority = (Byte)availableBooks.Count;
                                availableBooks.Add(book);
                            }
                        }
                    }
                    #endregion
                    #region Load active books
                    // Continues from the end of AvailableBooks to the ActiveBooks section, reading
                    // its entries the same way except that the path is trimmed.
                    do { reader.Read(); } while (reader.Name != "ActiveBooks" && !reader.EOF);
                    while (reader.Read()) {
                        if (reader.MoveToContent() == XmlNodeType.EndElement && reader.Name == "ActiveBooks") { break; }
                        if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "Book") {
                            book = new Book();
                        }
                        if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "FilePath" && book != null) {
                            book.FileName = reader.ReadElementString("FilePath").Trim();

                            string oppositeBook = "";
                            Boolean displayBlocks = true;
                            book.Name = DetectBook(book.FileName, ref oppositeBook, ref displayBlocks);
                            book.OppositeBookName = oppositeBook;
                            book.DisplayBlocks = displayBlocks;

                            if (!String.IsNullOrEmpty(book.Name)) {
                                fileInfo = new FileInfo(book.FileName);
                                // Active books in a directory named exactly "User Dictionaries"
                                // are counted as user books; the others are counted as regular
                                // ones.
                                if (fileInfo.Directory.Name.Equals("User Dictionaries")) {
                                    activeUserBooksCount++;
                                }

                                book.Priority = (Byte)activeBooks.Count;
                                activeBooks.Add(book);
                            }
                        }
                    }
                    #endregion
                } catch (XmlException) {
                    // A malformed file shows a warning, and both lists keep whatever entries were
                    // read before the error.
                    MessageBox.Show(String.Format(CultureInfo.CurrentCulture, TelviLix.Properties.Messages.mInvalidFileDictionarySettingsLong), TelviLix.Properties.Messages.mInvalidFile, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
                finally {
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// Writes both lists back to the settings directory as
        /// Bookcase/AvailableBooks/Book/FilePath and Bookcase/ActiveBooks/Book/FilePath, in list
        /// order, which is the layout LoadBooks reads. Only file paths are stored; names and flags
        /// are read from the files again on the next load.
        /// </summary>
        internal void SaveBooks() {
            FileStream fs = null;
            string filePath = MbeSettings.SettingsDir + "Books.xml";
            try {

                //Usercari priecinok kontrola
                Directory.CreateDirectory(MbeSettings.SettingsDir);

                // FileMode.Create makes a new file or empties an existing one, so the old list is
                // replaced and not appended to.
                fs = new FileStream(filePath, FileMode.Create, FileAccess.Write);

                FileInfo fileInfo = new FileInfo(filePath);
                if (fileInfo.Exists) {
                    XmlTextWriter writer = new XmlTextWriter(fs, System.Text.Encoding.UTF8);
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Bookcase");

                    writer.WriteStartElement("AvailableBooks");
                    foreach (Book book in AvailableBooks) {
                        writer.WriteStartElement("Book");
                        writer.WriteElementString("FilePath", book.FileName);
                        writer.WriteFullEndElement();
                    }
                    writer.WriteFullEndElement();

                    writer.WriteStartElement("ActiveBooks");
                    foreach (Book book in ActiveBooks) {
                        writer.WriteStartElement("Book");
                        writer.WriteElementString("FilePath", book.FileName);
                        writer.WriteFullEndElement();
                    }

                    // The first call closes ActiveBooks and the second closes the root Bookcase
                    // element.
                    writer.WriteFullEndElement();
                    writer.WriteFullEndElement();
                    writer.Close();
                }
            }
            catch (ApplicationException) { }
            finally {
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// Returns a book's display name, or null when the file does not exist or its extension is
        /// not exactly ".mbb" or ".mbu". The ref parameters are written only for files outside
        /// "User Dictionaries", so user dictionaries keep the caller's defaults of "" and true.
        /// </summary>
        private static string DetectBook(string fileName, ref string oppositeBook, ref bool displayBlocks) {
            FileInfo fileInfo = new FileInfo(fileName);
            if (fileInfo.Exists) {
                if (fileInfo.Extension.Equals(".mbb") || fileInfo.Extension.Equals(".mbu")) {
                    if (fileInfo.Directory.Name == "User Dictionaries") {
                        string language = null;

                        FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                        XmlTextReader reader = new XmlTextReader(fileStream);
                        reader.XmlResolver = null;
                        // A user dictionary counts only if its root is UserDictionary and it has a
                        // non-empty Language element; its name is then the file name without the
                        // extension, for example "Words.mbu" gives "Words".
                        if (reader.IsStartElement("UserDictionary")) {
                            while (reader.Read()) {
                                if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "Language") {
                                    language = reader.ReadElementString();
                                    break;
                                }
                            }
                            string userDictionaryName = fileInfo.Name.Remove(fileInfo.Name.Length - fileInfo.Extension.Length);   // odstrani priponu
                            if (!String.IsNullOrEmpty(language)) {
                                reader.Close();
                                fileStream.Close();
                                return userDictionaryName;
                            }
                        }

                        reader.Close();
                        fileStream.Close();
                        return null;
                    }
                    else {
                        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
                        FileStream inputBookcaseStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                        BinaryReader inputBinReader = new BinaryReader(inputBookcaseStream);

                        // Skips one leading byte, then reads a 256-byte UTF-8 name field and
                        // strips the NUL padding at its end.
                        inputBinReader.ReadByte();
                        byte[] byteArray = inputBinReader.ReadBytes(256);
                        char[] charArray = encoding.GetChars(byteArray);

                        string name = (new string(charArray)).TrimEnd(new char[] { '\0' });

                        // The opposite book name is a 6-byte NUL-padded field at a fixed offset.
                        inputBookcaseStream.Seek(oppositeBookPosition, System.IO.SeekOrigin.Begin);
                        byteArray = inputBinReader.ReadBytes(6);
                        charArray = encoding.GetChars(byteArray);
                        oppositeBook = (new string(charArray)).TrimEnd(new char[] { '\0' });

                        inputBookcaseStream.Seek(displayBlockPosition, System.IO.SeekOrigin.Begin);
                        byteArray = inputBinReader.ReadBytes(1);
                        // A zero byte means blocks are displayed; any other value turns them off.
                        if (byteArray[0] == 0) {
                            displayBlocks = true;
                        }
                        else {
                            displayBlocks = false;
                        }

                        inputBinReader.Close();
                        inputBookcaseStream.Close();

                        return name;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Scans the Dictionaries directory under the working directory and adds to NewBooks each
        /// file that DetectBook names and whose path is not already in the available or active
        /// list.
        /// </summary>
        private void DetectNewBooks() {
            Book newBook;
            DirectoryInfo directoryInfo = new DirectoryInfo("Dictionaries" + Path.DirectorySeparatorChar);

            //Adresar existuje
            if (directoryInfo.Exists) {

                //Vyhladanie suborov (slovnikov) v adresari
                FileInfo[] files = directoryInfo.GetFiles();
                foreach (FileInfo file in files) {
                    Boolean inBookcase = false;

                    newBook = new Book();
                    // The path is built in the same relative "Dictionaries" form that is saved in
                    // Books.xml, because the check for an existing book is an exact string
                    // comparison.
                    newBook.FileName = "Dictionaries" + Path.DirectorySeparatorChar + file.Name;
                    string oppositeBook = "";
                    Boolean displayBlocks = true;
                    newBook.Name = DetectBook(newBook.FileName, ref oppositeBook, ref displayBlocks);
                    newBook.OppositeBookName = oppositeBook;
                    newBook.DisplayBlocks = displayBlocks;

                    if (!String.IsNullOrEmpty(newBook.Name)) {
                        //Kontrola ci uz je slovnik v kniznici
                        foreach (Book book in availableBooks) {
                            if (newBook.FileName == book.FileName) {
                                inBookcase = true;
                            }
                        }
                        foreach (Book book in activeBooks) {
                            if (newBook.FileName == book.FileName) {
                                inBookcase = true;
                            }
                        }

                        //Ak ho nema v kniznici, zaradi ho medzi nove
                        if (!inBookcase) {
                            newBooks.Add(newBook);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves SelectedBook from the active to the available list, where it gets the last index
        /// as its Priority. A ".mbb" book moves only while more than one ".mbb" book is active, so
        /// the last one cannot be removed. A ".mbu" book always moves and lowers the user-book
        /// count. A book with any other extension stays where it is.
        /// </summary>
        internal void MoveToAvailableBooks() {
            int mbbCount = 0;
            FileInfo fileInfo;
            foreach (Book book in activeBooks) {
                fileInfo = new FileInfo(book.FileName);
                if (fileInfo.Extension == ".mbb") {
                    mbbCount++;
                }
            }

            fileInfo = new FileInfo(selectedBook.FileName);
            if (fileInfo.Extension == ".mbb" && mbbCount > 1) {
                activeBooks.RemoveAt(selectedBook.Priority);
                selectedBook.Priority = (Byte)availableBooks.Count;
                availableBooks.Add(selectedBook);
            }
            if (fileInfo.Extension == ".mbu") {
                activeBooks.RemoveAt(selectedBook.Priority);
                selectedBook.Priority = (Byte)availableBooks.Count;
                availableBooks.Add(selectedBook);
                activeUserBooksCount--;
            }
        }

        /// <summary>
        /// Moves SelectedBook from the available list, at its Priority, into the active list. A
        /// regular book is inserted just before the user-dictionary tail: with 4 active books and 1
        /// user book it goes to index 3. A ".mbu" book is added at the very end and counted as a
        /// user book.
        /// </summary>
        internal void MoveToActiveBooks() {
            availableBooks.RemoveAt(selectedBook.Priority);
            selectedBook.Priority = (Byte)(activeBooks.Count - activeUserBooksCount);

            FileInfo fileInfo = new FileInfo(selectedBook.FileName);
            if (fileInfo.Extension == ".mbu") {
                activeBooks.Add(selectedBook);
                activeUserBooksCount++;
            }
            else {
                activeBooks.Insert(selectedBook.Priority, selectedBook);
            }
        }

        /// <summary>
        /// Finds the book that pairs with currentBook, searching active books first and then
        /// available books; within one list the last match wins, and null is returned when nothing
        /// matches or currentBook is null.
        /// </summary>
        internal Book FindOppositeBook(Book currentBook) {
            Book oppositeBook = null;

            if (currentBook != null) {
                // Old kind of books
                if (String.IsNullOrEmpty(currentBook.OppositeBookName)) {
                    // Calculate opposite's book name
                    string bookCode = currentBook.FileName.Substring(13, 4);
                    int pageNumber = Int32.Parse(currentBook.FileName.Substring(17, 2), CultureInfo.CurrentCulture);
                    string oppBookCode = bookCode.Substring(2, 2) + bookCode.Substring(0, 2);
                    if (String.Compare(oppBookCode.Substring(2, 2).ToUpper(CultureInfo.CurrentCulture), "CS", true, CultureInfo.CurrentCulture) == 0) {
                        pageNumber--;
                        oppBookCode += pageNumber.ToString(CultureInfo.CurrentCulture);
                    }

                    // Get opposite from Active books
                    foreach (Book book in ActiveBooks) {
                        if (oppBookCode == book.FileName.Substring(13, 6)) {
                            oppositeBook = book;
                        }
                    }

                    // Get opposite from Available books if is not in Active
                    if (oppositeBook == null) {
                        foreach (Book book in AvailableBooks) {
                            if (oppBookCode == book.FileName.Substring(13, 6)) {
                                oppositeBook = book;
                            }
                        }
                    }
                }
                // MBU or new kind of books
                else {
                    // Get opposite from Active books
                    foreach (Book book in ActiveBooks) {
                        // Takes the part between the first path separator and the following dot. For
                        // "Dictionaries\ABCD.mbb" this gives "ABCD".
                        string oppBookCode = book.FileName.Split(new char[] { Path.DirectorySeparatorChar, '.' })[1];
                        // Books that carry an opposite name are matched against the part of each
                        // candidate's path between the first separator and the following dot.
                        if (currentBook.OppositeBookName == oppBookCode) {
                            oppositeBook = book;
                        }
                    }

                    // Get opposite from Available books if is not in Active
                    if (oppositeBook == null) {
                        foreach (Book book in AvailableBooks) {
                            string oppBookCode = book.FileName.Split(new char[] { Path.DirectorySeparatorChar, '.' })[1];
                            if (currentBook.OppositeBookName == oppBookCode) {
                                oppositeBook = book;
                            }
                        }
                    }
                }
            }
            return oppositeBook;
        }
    }
}
