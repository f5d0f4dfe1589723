using System.Collections;

namespace MultiBankExplorer
{
    /// <summary>
    /// What the shown entry page holds: whether it has pictures, and its pronunciation icons.
    /// </summary>
    class AppHtmlParser
    {
        internal bool ContainsImage { get; set; }

        private ArrayList pronunciations = new ArrayList();
        internal ArrayList Pronunciations
        {
            get { return pronunciations; }
        }
    }
}
