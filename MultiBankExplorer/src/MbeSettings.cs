using System.IO;

namespace MultiBankExplorer
{
    /// <summary>
    /// Folders and character sets of the program. The folders are relative to the program's
    /// folder, and each ends with a path separator.
    /// </summary>
    static class MbeSettings
    {
        internal static readonly string SettingsDir = "Settings" + Path.DirectorySeparatorChar;
        internal static readonly string ThemesDir = SettingsDir + "Themes" + Path.DirectorySeparatorChar;
        internal static readonly string TemporaryDir = Path.Combine(Path.GetTempPath(), "mbe") + Path.DirectorySeparatorChar;

        internal const int ActiveBooksListBoxHeight = 180;
        internal const int AvailableBooksListBoxHeight = 180;

        /// <summary>
        /// The ViewerData folder beside the program, as a full path.
        /// </summary>
        internal static string ViewerDataDir
        {
            get { return Path.GetFullPath("ViewerData"); }
        }

        /// <summary>
        /// Characters a keyword is split on into words.
        /// </summary>
        internal static char[] GetNotSearchNeededChars()
        {
            return new char[] { ' ', '/', '(', ')', ',', ';' };
        }

        /// <summary>
        /// Characters trimmed from a word taken out of a text.
        /// </summary>
        internal static char[] GetNotNeededChars()
        {
            return new char[] { ' ', '\t', '\r', '\n', '.', ',', ';', ':', '!', '?', '"', '\'', '(', ')', '[', ']' };
        }

        /// <summary>
        /// Spaces and tabs around a text part, which do not count when it is compared or marked.
        /// </summary>
        internal static char[] GetMarkedTrimChars()
        {
            return new char[] { ' ', '\t' };
        }

        /// <summary>
        /// Characters trimmed from a phrase.
        /// </summary>
        internal static char[] GetTrimChars()
        {
            return new char[] { ' ', '\t', '\r', '\n', ',', ';' };
        }
    }
}
