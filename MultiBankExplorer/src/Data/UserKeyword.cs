namespace MultiBankExplorer.Data
{
    /// <summary>
    /// One keyword of a user dictionary (.mbu) with its translation text.
    /// </summary>
    class UserKeyword
    {
        internal string Index { get; set; }
        internal string Translation { get; set; }
        internal Book KeywordBook { get; set; }
    }
}
