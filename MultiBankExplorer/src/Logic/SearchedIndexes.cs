using System.Collections;

namespace MultiBankExplorer.Logic
{
    /// <summary>
    /// Results of one search, one list (of Keyword, or UserKeyword for users) per kind of index.
    /// </summary>
    class SearchedIndexes
    {
        internal ArrayList primaries;
        internal ArrayList phrases;
        internal ArrayList translations;
        internal ArrayList users;
        internal ArrayList amendments;
    }
}
