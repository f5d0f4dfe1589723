using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

namespace MultiBankExplorer.Data {
    /// <summary>
    /// One user dictionary: a .mbu XML file (UserDictionary root with Language and Keywords) whose
    /// keywords are kept in memory in file order.
    /// </summary>
    class UserDict {
        private string name;
        private string filePath;
        private ArrayList userDictionaryKeywords = new ArrayList();
        private int editedKeywordIndex = -1;

        internal static event EventHandler UserKeywordsChanged;

        internal string Name { get { return name; } }
        internal string FilePath { get { return filePath; } }
        internal ArrayList UserDictionaryKeywords { get { return userDictionaryKeywords; } }
        internal int EditedKeywordIndex { get { return editedKeywordIndex; } set { editedKeywordIndex = value; } }

        /// <summary>
        /// The name is the file name without its extension, as Bookcase.DetectBook gives it.
        /// </summary>
        internal UserDict( string filePath ) {
            this.filePath = filePath;
            name = Path.GetFileNameWithoutExtension(filePath);
        }

        internal void LoadKeywords() {
            userDictionaryKeywords.Clear();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(filePath);
            foreach ( XmlNode node in doc.GetElementsByTagName("Keyword") ) {
                UserKeyword k = new UserKeyword();
                k.Index = node["Index"].InnerText;
                k.Translation = node["Translation"].InnerText;
                userDictionaryKeywords.Add(k);
            }
        }

        internal void AddKeyword( string index, string translation ) {
            UserKeyword k = new UserKeyword();
            k.Index = index;
            k.Translation = translation;
            userDictionaryKeywords.Add(k);
            Save();
        }

        internal void RemoveKeyword( int index ) {
            userDictionaryKeywords.RemoveAt(index);
            Save();
        }

        /// <summary>
        /// One keyword a line: the keyword, a tab, then its translation.
        /// </summary>
        internal void SaveToTextFile( string path ) {
            using ( StreamWriter w = new StreamWriter(path, false, Encoding.UTF8) ) {
                foreach ( UserKeyword k in userDictionaryKeywords ) {
                    w.WriteLine(k.Index + "\t" + k.Translation);
                }
            }
        }

        /// <summary>
        /// Rewrites the file's Keywords element from the list; the Language element stays.
        /// </summary>
        private void Save() {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(filePath);
            XmlNode parent = doc.GetElementsByTagName("Keywords")[0];
            parent.RemoveAll();
            foreach ( UserKeyword k in userDictionaryKeywords ) {
                XmlElement keywordEl = doc.CreateElement("Keyword");
                keywordEl.AppendChild(doc.CreateElement("Index")).InnerText = k.Index;
                keywordEl.AppendChild(doc.CreateElement("Translation")).InnerText = k.Translation;
                parent.AppendChild(keywordEl);
            }
            doc.Save(filePath);
            if ( UserKeywordsChanged != null ) {
                UserKeywordsChanged(this, EventArgs.Empty);
            }
        }
    }
}
