using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

using MultiBankExplorer.Data;

namespace MultiBankExplorer.Logic
{
    /// <summary>
    /// Searches the indexes of the active books. A book file is made of 16 KiB blocks. Block 0
    /// holds the title (bytes 1-256), the index table at IndexTablePosition (an Int32 count, then
    /// per index type its name in 16 bytes, its first block and its block count, Int32 each) and
    /// the opposite book's code at 12032. An index block holds entries sorted by their key in
    /// lower case without diacritics (ordinal order): a UInt16 key length, the UTF-8 key, the Int32
    /// data position and the Int32 data length; a zero length ends the block. The data lies in the
    /// blocks after the indexes, encoded by block (Utility.ByteArrayDecrypt).
    /// </summary>
    internal class Searcher
    {
        internal const int BlockSize = 16 * 1024;
        internal const int IndexTablePosition = 512;

        protected string searchedKeyword;
        protected string pomSearchedKeyword;
        protected bool removeDiacritics;
        protected bool searchInSubstrings;
        protected Form mainFrm;

        internal Keyword currentKeyword;
        internal UserKeyword currentUserKeyword;

        protected ArrayList indexesTypeData = new ArrayList();
        protected IndexTypeData currentIndexTypeData;

        /// <summary>
        /// The headword of the shown entry, set when the entry page is made.
        /// </summary>
        internal string DisplayedKeywordPrimary { get; set; } = String.Empty;

        internal event EventHandler<DataToDisplayEventArgs> DataToDisplay;
        internal event EventHandler<DataToVisualizeEventArgs> DataToVisualize;
        internal event EventHandler<UserDataToVisualizeEventArgs> UserDataToVisualize;

        /// <summary>
        /// The form keys are compared in: lower case, and without diacritics when asked.
        /// </summary>
        internal static string Normalize(string text, bool withoutDiacritics)
        {
            text = text.ToLowerInvariant();
            if (!withoutDiacritics)
                return text;

            StringBuilder plain = new StringBuilder();
            foreach (char c in text.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    plain.Append(c);
            }
            return plain.ToString();
        }

        protected ArrayList PrimarySearch()
        {
            return IndexSearch("primary");
        }

        protected ArrayList PhraseSearch()
        {
            return IndexSearch("phrase");
        }

        protected ArrayList AmendmentSearch()
        {
            return IndexSearch("amendment");
        }

        protected ArrayList TranslationSearch()
        {
            return IndexSearch("translation");
        }

        /// <summary>
        /// Searches searchedKeyword in one index type of every active book, in priority order.
        /// </summary>
        private ArrayList IndexSearch(string indexType)
        {
            ArrayList foundIndexes = new ArrayList();

            foreach (Book book in MbeApp.bookcase.ActiveBooks)
            {
                if (Path.GetExtension(book.FileName) != ".mbb")
                    continue;

                using (FileStream fileStream = new FileStream(book.FileName, FileMode.Open, FileAccess.Read))
                {
                    IndexesStartPosition(fileStream);
                    foreach (IndexTypeData indexTypeData in indexesTypeData)
                    {
                        if (indexTypeData.indexType == indexType && indexTypeData.indexBlocksCount > 0)
                        {
                            currentIndexTypeData = indexTypeData;
                            foundIndexes.AddRange(FindIndex(fileStream, book,
                                FindBlock(fileStream, indexTypeData.indexCurrentBlock, indexTypeData.indexBlocksCount),
                                indexTypeData.indexCurrentBlock));
                        }
                    }
                }
            }
            return foundIndexes;
        }

        /// <summary>
        /// Searches searchedKeyword in the active user dictionaries (.mbu), with the same matching
        /// as the book indexes.
        /// </summary>
        protected ArrayList UserDictionariesSearch()
        {
            ArrayList foundIndexes = new ArrayList();

            foreach (Book book in MbeApp.bookcase.ActiveBooks)
            {
                if (Path.GetExtension(book.FileName) != ".mbu")
                    continue;

                UserDict dictionary = new UserDict(book.FileName);
                dictionary.LoadKeywords();
                foreach (UserKeyword userKeyword in dictionary.UserDictionaryKeywords)
                {
                    if (Matches(userKeyword.Index))
                    {
                        userKeyword.KeywordBook = book;
                        foundIndexes.Add(userKeyword);
                    }
                }
            }
            return foundIndexes;
        }

        /// <summary>
        /// Reads the book's index table into indexesTypeData.
        /// </summary>
        protected void IndexesStartPosition(FileStream fileStream)
        {
            BinaryReader reader = new BinaryReader(fileStream);
            fileStream.Seek(IndexTablePosition, SeekOrigin.Begin);

            indexesTypeData = new ArrayList();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                IndexTypeData indexTypeData = new IndexTypeData();
                indexTypeData.indexType = Encoding.UTF8.GetString(reader.ReadBytes(16)).TrimEnd('\0');
                indexTypeData.indexCurrentBlock = reader.ReadInt32();
                indexTypeData.indexBlocksCount = reader.ReadInt32();
                indexesTypeData.Add(indexTypeData);
            }
        }

        /// <summary>
        /// Binary search over an index's blocks by their first keys: returns the last block whose
        /// first key sorts below searchedKeyword (matches may start at its end), or the first
        /// block. A substring search starts at the first block.
        /// </summary>
        protected int FindBlock(FileStream fileStream, int startBlock, int blocksCount)
        {
            if (searchInSubstrings)
                return startBlock;

            string key = Normalize(searchedKeyword, true);
            int foundBlock = startBlock;
            int low = startBlock;
            int high = startBlock + blocksCount - 1;
            while (low <= high)
            {
                int middle = (low + high) / 2;
                Keyword first = (Keyword)ReadBlock(fileStream, null, middle)[0];
                if (String.CompareOrdinal(Normalize(first.Title, true), key) < 0)
                {
                    foundBlock = middle;
                    low = middle + 1;
                }
                else
                {
                    high = middle - 1;
                }
            }
            return foundBlock;
        }

        /// <summary>
        /// Returns the Keywords matching searchedKeyword from block on, up to the end of the
        /// current index (which starts at startOfIndexBlockPosition); an exact search stops at the
        /// first key that sorts after it.
        /// </summary>
        protected ArrayList FindIndex(FileStream fileStream, Book book, int block, int startOfIndexBlockPosition)
        {
            ArrayList foundIndexes = new ArrayList();
            string key = Normalize(searchedKeyword, true);

            for (; block < startOfIndexBlockPosition + currentIndexTypeData.indexBlocksCount; block++)
            {
                foreach (Keyword keyword in ReadBlock(fileStream, book, block))
                {
                    if (Matches(keyword.Title))
                        foundIndexes.Add(keyword);
                    else if (!searchInSubstrings && String.CompareOrdinal(Normalize(keyword.Title, true), key) > 0)
                        return foundIndexes;
                }
            }
            return foundIndexes;
        }

        /// <summary>
        /// Whether a key matches searchedKeyword: equal, or containing it in a substring search;
        /// case is ignored, and diacritics too when removeDiacritics is set.
        /// </summary>
        private bool Matches(string title)
        {
            string normalizedTitle = Normalize(title, removeDiacritics);
            string key = Normalize(searchedKeyword, removeDiacritics);

            return searchInSubstrings ? normalizedTitle.Contains(key) : normalizedTitle == key;
        }

        private static ArrayList ReadBlock(FileStream fileStream, Book book, int block)
        {
            byte[] buffer = new byte[BlockSize];
            fileStream.Seek((long)block * BlockSize, SeekOrigin.Begin);
            fileStream.Read(buffer, 0, BlockSize);
            BinaryReader reader = new BinaryReader(new MemoryStream(buffer));

            ArrayList keywords = new ArrayList();
            int keyLength;
            while ((keyLength = reader.ReadUInt16()) > 0)
            {
                Keyword keyword = new Keyword();
                keyword.Title = Encoding.UTF8.GetString(reader.ReadBytes(keyLength));
                keyword.DataPos = reader.ReadInt32();
                keyword.DataLen = reader.ReadInt32();
                keyword.KeywordBook = book;
                keywords.Add(keyword);
            }
            return keywords;
        }

        protected void OnDataToDisplay(DataToDisplayEventArgs e)
        {
            Raise(DataToDisplay, e);
        }

        protected void OnDataToDisplayWithoutInvoke(DataToDisplayEventArgs e)
        {
            EventHandler<DataToDisplayEventArgs> handler = DataToDisplay;
            if (handler != null)
                handler(this, e);
        }

        protected void OnDataToVisualize(DataToVisualizeEventArgs e)
        {
            Raise(DataToVisualize, e);
        }

        protected void OnUserDataToVisualize(UserDataToVisualizeEventArgs e)
        {
            Raise(UserDataToVisualize, e);
        }

        /// <summary>
        /// Raises an event on the main window's thread when called from another thread.
        /// </summary>
        private void Raise<T>(EventHandler<T> handler, T e)
        {
            if (handler == null)
                return;

            if (mainFrm != null && mainFrm.InvokeRequired)
                mainFrm.Invoke(handler, this, e);
            else
                handler(this, e);
        }
    }
}
