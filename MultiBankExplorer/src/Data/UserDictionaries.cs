using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using TelviLix.Properties;

namespace MultiBankExplorer.Data {
    /// <summary>
    /// The user dictionaries found in "User Dictionaries" under the settings folder.
    /// </summary>
    class UserDictionaries {
        private ArrayList dictionaries = new ArrayList();
        private UserDict selectedUserDictionary;

        internal ArrayList Dictionaries { get { return dictionaries; } }
        internal UserDict SelectedUserDictionary { get { return selectedUserDictionary; } set { selectedUserDictionary = value; } }

        internal static string DictionariesDir {
            get { return MbeSettings.SettingsDir + "User Dictionaries" + Path.DirectorySeparatorChar; }
        }

        internal UserDictionaries() {
            if ( Directory.Exists(DictionariesDir) ) {
                string[] files = Directory.GetFiles(DictionariesDir, "*.mbu");
                Array.Sort(files);
                foreach ( string file in files ) {
                    dictionaries.Add(new UserDict(file));
                }
            }
        }

        /// <summary>
        /// Writes an empty dictionary file named by the title and returns its book, or null (after a
        /// message) when a dictionary of that name exists.
        /// </summary>
        internal Book CreateDictionary( string title, string languageCode ) {
            string filePath = DictionariesDir + title + ".mbu";
            if ( File.Exists(filePath) ) {
                MessageBox.Show(Messages.mAlreadyExists + ": " + title, Messages.mAlreadyExists, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            Directory.CreateDirectory(DictionariesDir);
            XmlTextWriter w = new XmlTextWriter(filePath, Encoding.UTF8);
            w.WriteStartDocument();
            w.WriteStartElement("UserDictionary");
            w.WriteElementString("Language", languageCode);
            w.WriteStartElement("Keywords");
            w.WriteFullEndElement();
            w.WriteEndElement();
            w.Close();

            UserDict dictionary = new UserDict(filePath);
            dictionaries.Add(dictionary);
            Book book = new Book();
            book.Name = dictionary.Name;
            book.FileName = filePath;
            return book;
        }
    }
}
