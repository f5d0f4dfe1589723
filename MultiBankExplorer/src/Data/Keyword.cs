namespace MultiBankExplorer.Data
{
    /// <summary>
    /// One index entry of a book: its key and where its data lies in the book file.
    /// </summary>
    class Keyword
    {
        internal string Title { get; set; }
        internal Book KeywordBook { get; set; }
        internal long DataPos { get; set; }
        internal long DataLen { get; set; }
    }
}
