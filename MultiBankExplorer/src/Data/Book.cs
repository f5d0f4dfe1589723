/*
 * Holds the settings of one book: its name, the data file its entries are read from, a priority,
 * the name of an opposite book and whether entries are shown with side blocks. The data file name
 * also yields the XSL stylesheet names used to render entries.
 */
#region using directives

using System;

#endregion

namespace MultiBankExplorer.Data
{
    class Book
    {
        private string name;
        internal string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string fileName;
        internal string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        /// <summary>
        /// Takes the part between the first path separator or dot and the next one, e.g. "Data\en.dat"
        /// gives "en.xsl"; a name with neither character makes tokens[1] fail.
        /// </summary>
        internal string GetStyleSheetFileName()
        {
            string[] tokens = fileName.Split(System.IO.Path.DirectorySeparatorChar, '.');
            string styleSheetFileName = tokens[1];
            styleSheetFileName += ".xsl";

            return styleSheetFileName;
        }

        /// <summary>
        /// Uses the same token rule as GetStyleSheetFileName but adds a Mini suffix, so
        /// "Books\de.dat" gives "deMini.xsl".
        /// </summary>
        internal string GetMiniStyleSheetFileName()
        {
            string[] tokens = fileName.Split(System.IO.Path.DirectorySeparatorChar, '.');
            string styleSheetFileName = tokens[1];
            styleSheetFileName += "Mini.xsl";

            return styleSheetFileName;
        }

        private byte priority;
        internal byte Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        private string oppositeBookName;
        internal string OppositeBookName
        {
            get { return oppositeBookName; }
            set { oppositeBookName = value; }
        }

        /// <summary>
        /// Defaults to true. AppDataFormater.DataToXml reads it to choose a left block width of 68
        /// with a possible right block, or a width of 100 with none.
        /// </summary>
        private bool displayBlocks = true;
        internal bool DisplayBlocks
        {
            get { return displayBlocks; }
            set { displayBlocks = value; }
        }
    }
}
