/*
 * Keeps a named theme as an XML file in the themes folder and mirrors its keyword entries (an
 * Index plus a BookFileName) in an in-memory list. The constructor makes sure the folder and a
 * skeleton file exist. LoadKeywords fills the list from the file. The add and remove methods
 * change the list and then rebuild the whole Keywords element from it. Because duplicate checks
 * and removal positions use the list, LoadKeywords should run before the list is changed.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using TelviLix.Properties;

namespace MultiBankExplorer.Data {
    class Theme {
        #region Fields
        private string filePath;
        private string name;
        /// <summary>
        /// In-memory copy of the file's keywords, in file order after LoadKeywords and in sorted
        /// order after any add.
        /// </summary>
        private ArrayList userThemeKeywords = new ArrayList();

        #endregion  // Fields

        #region Properties
        internal string FilePath {
            get { return filePath; }
            set { filePath = value; }
        }
        internal string Name {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// This returns the live list, so callers that change it change what the next add or remove
        /// writes to disk.
        /// </summary>
        internal ArrayList UserThemeKeywords {
            get { return userThemeKeywords; }
        }
        #endregion  // Properties

        #region Constructors
        internal Theme( string name ) {
            this.name = name;
            // The file name is the theme name plus ".mbt". For example, "Travel" becomes
            // "Travel.mbt".
            string fileName = name + ".mbt";
            DirectoryInfo mbeFilesDir = new DirectoryInfo(MbeSettings.ThemesDir);
            if ( !mbeFilesDir.Exists )
                mbeFilesDir.Create();

            // The path is plain string concatenation, so ThemesDir has to end with its own
            // directory separator.
            filePath = MbeSettings.ThemesDir + fileName;

            FileInfo themeFile = new FileInfo(filePath);
            // An existing file is left untouched, even if it is empty or malformed; errors only
            // show up on the first Load.
            if ( !themeFile.Exists ) {
                CreateTheme();
            }
        }
        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Writes an empty UserTheme root holding an empty Description and an empty Keywords
        /// element, which the add and remove methods later look up by tag name.
        /// </summary>
        private void CreateTheme() {
            FileStream fs = new FileStream(filePath, FileMode.Create);
            // Encoding.Default is the platform default encoding, and the rewrite methods use the
            // same encoding so the file stays consistent.
            XmlWriter w = new XmlTextWriter(fs, Encoding.Default);

            w.WriteStartDocument();
            w.WriteStartElement("UserTheme");
            w.WriteStartElement("Description");
            w.WriteEndElement();
            w.WriteStartElement("Keywords");
            w.WriteEndElement();
            w.WriteEndElement();
            w.Close();
            fs.Close();
        }

        /// <summary>
        /// Clears the list first, so calling this again reloads it rather than appending
        /// duplicates.
        /// </summary>
        internal void LoadKeywords() {
            userThemeKeywords.Clear();
            XmlDocument themeDoc = new XmlDocument();
            // A null XmlResolver stops the parser from fetching external resources such as DTDs
            // while loading.
            themeDoc.XmlResolver = null;
            try {
                themeDoc.Load(filePath);
                XmlNodeList keywordNodes = themeDoc.GetElementsByTagName("Keyword");
                foreach (XmlNode keywordNode in keywordNodes) {
                    UserThemeKeyword k = new UserThemeKeyword();
                    XmlNodeList children = keywordNode.ChildNodes;
                    foreach (XmlNode child in children) {
                        // Index has to come before BookFileName inside a Keyword, because the
                        // entry is stored as soon as BookFileName is met.
                        if ((child.NodeType == XmlNodeType.Element) && (child.Name.Equals("Index"))) {
                            k.Index = child.InnerText;
                        }
                        if ((child.NodeType == XmlNodeType.Element) && (child.Name.Equals("BookFileName"))) {
                            // A Keyword with no BookFileName child is never added, and one with
                            // two such children is added twice.
                            k.BookFileName = child.InnerText;
                            userThemeKeywords.Add(k);
                        }
                    }
                }
            }
            catch (XmlException xmle) {
                // A malformed file leaves the list empty and shows an error box instead of
                // throwing to the caller.
                MessageBox.Show(String.Format(CultureInfo.CurrentCulture, Messages.mInvalidFileThemeLong + " {0}", filePath), Messages.mInvalidFile,
                  MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        internal void AddCurrentKeyword( Keyword selectedKeyword ) {
            UserThemeKeyword keyword = new UserThemeKeyword();
            // A null selection is ignored silently, with nothing written and no message.
            if ( selectedKeyword != null ) {
                keyword.Index = selectedKeyword.Title;
                keyword.BookFileName = selectedKeyword.KeywordBook.FileName;
                AddCurrentKeywordToDocument(keyword);
            }
        }

        internal void AddCurrentKeyword( UserKeyword selectedKeyword ) {
            UserThemeKeyword keyword = new UserThemeKeyword();
            if ( selectedKeyword != null ) {
                keyword.Index = selectedKeyword.Index;
                keyword.BookFileName = selectedKeyword.KeywordBook.FileName;
                AddCurrentKeywordToDocument(keyword);
            }
        }

        /// <summary>
        /// The duplicate check runs against the in-memory list, so it only reflects the file if
        /// LoadKeywords ran first.
        /// </summary>
        private void AddCurrentKeywordToDocument( UserThemeKeyword keyword ) {
            if ( !AlredyExist(keyword) ) {
                XmlDocument themeDoc = new XmlDocument();
                themeDoc.XmlResolver = null;
                try {
                    // Loading happens before the list changes, so an XmlException leaves the list
                    // as it was.
                    themeDoc.Load(filePath);
                    userThemeKeywords.Add(keyword);
                    // ArrayList.Sort uses the items' own default comparison, so the file is
                    // written in that order.
                    userThemeKeywords.Sort();

                    XmlNode parent = themeDoc.GetElementsByTagName("Keywords")[0];
                    // Every existing Keyword child is dropped and rebuilt from the list, so the
                    // file ends up matching the list exactly.
                    parent.RemoveAll();
                    foreach ( UserThemeKeyword key in userThemeKeywords ) {
                        XmlElement keywordEl = themeDoc.CreateElement("Keyword");
                        XmlElement indexEl = themeDoc.CreateElement("Index");
                        indexEl.InnerText = key.Index;
                        XmlElement bookFileNameEl = themeDoc.CreateElement("BookFileName");
                        bookFileNameEl.InnerText = key.BookFileName;
                        keywordEl.AppendChild(indexEl);
                        keywordEl.AppendChild(bookFileNameEl);
                        parent.AppendChild(keywordEl);
                    }

                    // This overwrites the same file that was just loaded, with indentation.
                    XmlTextWriter writer = new XmlTextWriter(filePath, System.Text.Encoding.Default);
                    writer.Formatting = Formatting.Indented;
                    themeDoc.WriteContentTo(writer);
                    writer.Close();
                }
                catch ( XmlException xmle ) {
                    MessageBox.Show(String.Format(CultureInfo.CurrentCulture, Messages.mInvalidFileThemeLong + ": {0}", filePath), Messages.mInvalidFile,
                      MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
            else {
                MessageBox.Show(String.Format(CultureInfo.CurrentCulture, Messages.mThemeKeywordAlreadyExists + ": {0}", name), Messages.mAlreadyExists,
                MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// The index is a position in the in-memory list, which can differ from file order after a
        /// sorted add. An out-of-range index makes RemoveAt throw ArgumentOutOfRangeException.
        /// </summary>
        internal void RemoveKeyword( int index ) {
            XmlDocument themeDoc = new XmlDocument();
            themeDoc.XmlResolver = null;
            // This load has no handler, so a malformed file makes the XmlException propagate to
            // the caller before the list is touched.
            themeDoc.Load(filePath);
            userThemeKeywords.RemoveAt(index);

            XmlNode parent = themeDoc.GetElementsByTagName("Keywords")[0];
            parent.RemoveAll();
            foreach ( UserThemeKeyword key in userThemeKeywords ) {
                XmlElement keywordEl = themeDoc.CreateElement("Keyword");
                XmlElement indexEl = themeDoc.CreateElement("Index");
                indexEl.InnerText = key.Index;
                XmlElement bookFileNameEl = themeDoc.CreateElement("BookFileName");
                bookFileNameEl.InnerText = key.BookFileName;
                keywordEl.AppendChild(indexEl);
                keywordEl.AppendChild(bookFileNameEl);
                parent.AppendChild(keywordEl);
            }

            XmlTextWriter writer = new XmlTextWriter(filePath, System.Text.Encoding.Default);
            writer.Formatting = Formatting.Indented;
            themeDoc.WriteContentTo(writer);
            writer.Close();
        }

        private bool AlredyExist( UserThemeKeyword addedKeyword ) {
            foreach ( UserThemeKeyword key in userThemeKeywords ) {
                // A match needs both fields to be equal, using case-sensitive ordinal Equals. For
                // example, the Index "apple" in two different books counts as two separate
                // entries.
                if ( (key.Index.Equals(addedKeyword.Index)) && (key.BookFileName.Equals(addedKeyword.BookFileName)) )
                    return true;
            }
            return false;
        }
        #endregion // Methods
    }
}
