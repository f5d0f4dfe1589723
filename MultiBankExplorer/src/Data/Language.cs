namespace MultiBankExplorer.Data
{
    /// <summary>
    /// A language a user dictionary can be made for: its shown name and its code.
    /// </summary>
    class Language
    {
        internal string languageName;
        internal string languageId;

        internal Language(string languageName, string languageId)
        {
            this.languageName = languageName;
            this.languageId = languageId;
        }
    }
}
