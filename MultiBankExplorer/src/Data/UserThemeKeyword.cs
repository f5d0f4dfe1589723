using System;

namespace MultiBankExplorer.Data
{
    /// <summary>
    /// One keyword of a theme; themes keep their keywords sorted by Index, then by book.
    /// </summary>
    class UserThemeKeyword : IComparable
    {
        internal string Index { get; set; }
        internal string BookFileName { get; set; }

        public int CompareTo(object obj)
        {
            UserThemeKeyword other = (UserThemeKeyword)obj;
            int result = String.Compare(Index, other.Index, StringComparison.CurrentCulture);
            if (result == 0)
                result = String.CompareOrdinal(BookFileName, other.BookFileName);
            return result;
        }
    }
}
