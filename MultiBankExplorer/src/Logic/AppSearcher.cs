/*
 * Runs a staged keyword lookup over the dictionary indexes and gathers every hit into one
 * SearchedIndexes value. Search and SplittedWordsSearch drive the stages: exact primary lookups
 * with and without diacritics, variants using ž, š, č and ř, splitting on separator characters,
 * and dropping letters from the end. After those come user, phrase, amendment, substring and
 * translation lookups through DifferentTypesSearch. The lookup calls take no arguments, so the
 * fields searchedKeyword, removeDiacritics and searchInSubstrings are set just before each one,
 * while the ref flags currentWordFound and firstVisualization carry progress from helper to
 * helper. The first hit of a call is raised as a visualization event at most once, and the
 * gathered indexes are raised for display unless performanceSearch is set. MultimediaIndexSearch
 * looks a word up in the media indexes of a given file and restores the shared fields afterwards.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using MultiBankExplorer.Data;

using mBEbrowser;

namespace MultiBankExplorer.Logic
{
    /// <summary>
    /// Encapsulates the searching of primary indexes.
    /// </summary>
    internal class AppSearcher: Searcher
    {
        /// <summary>
        /// When true, the visualization and display events are not raised for that run. Search and
        /// SplittedWordsSearch reset it to false before returning, so it affects one call only.
        /// </summary>
        private bool performanceSearch; // we want to search and dont want to visualize any search result (in background thread)

        /// <summary>
        /// Searches a given keyword in a dictionary using a binary search method.
        /// </summary>
        /// <param name="searchedKeyword">A keyword that is wanted to be found.</param>
        internal SearchedIndexes Search(string searchedKeyword, Form mainFrm)
        {
            // The phases run in a fixed order: whole-keyword primary lookups, diacritic variants,
            // the split-or-shorten passes, then the other dictionary types. Each phase sets
            // searchedKeyword and removeDiacritics for the lookups it makes. mainFrm is stored
            // here only; SplittedWordsSearch leaves it unchanged.
            this.mainFrm = mainFrm;
            // default variables
            bool currentWordFound;  // indicates whether the intended result of the searching has been found
            bool firstVisualization;    // indicates whether the first visualization in the main application window has been done

            // Both flags are passed by ref through every helper. currentWordFound means the
            // current phase or piece has a hit, and firstVisualization means a result has already
            // been shown during this call.
            currentWordFound = false;
            firstVisualization = false;

            // Only whitespace is trimmed here; a null keyword throws NullReferenceException at
            // Trim.
            searchedKeyword = searchedKeyword.Trim();  // all whitespaces are removed from the right and from the left
            
            // In the case that the keyword is too long, a new shortened keyword is created.
            if (searchedKeyword.Length > 256)
            {
                // Remove(256) keeps the first 256 characters, so a 300-character keyword is
                // searched as its first 256.
                this.searchedKeyword = searchedKeyword.Remove(256);
            }
            else
            {
                this.searchedKeyword = searchedKeyword;
            }

            // Holds the capped keyword for the whole call, because the later passes overwrite
            // searchedKeyword with variants, pieces and shortened forms.
            pomSearchedKeyword = this.searchedKeyword;

            // vsechny nalezene indexy
            SearchedIndexes searchedIndexes = new SearchedIndexes();
            // All five lists must exist before the helpers run, because each helper appends its
            // results with AddRange.
            searchedIndexes.primaries = new ArrayList();
            searchedIndexes.phrases = new ArrayList();
            searchedIndexes.translations = new ArrayList();
            searchedIndexes.users = new ArrayList();
            searchedIndexes.amendments = new ArrayList();

            // primary index search with diacritics
            removeDiacritics = false;
            // First pass: the exact keyword with diacritics kept.
            PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);

            // primary index search without diacritics
            removeDiacritics = true;
            // The diacritic-free pass runs only when the exact pass found nothing, so a direct hit
            // is never followed by a looser lookup here.
            if (!currentWordFound) // in the case that nothing has been found previously
            {
                PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
            }

            // The start and end variant searches below run with diacritics kept, and they run
            // whether or not a hit has already been found; their results are added to the same
            // primaries list.
            removeDiacritics = false;

            // search for primary keywords with various diacritics at the beginning of the word
            DiacriticsStartAlternativesSearch(ref currentWordFound, ref firstVisualization, ref searchedIndexes);

            // search for primary keywords with various diacritics at the end of the word
            DiacriticsEndAlternativesSearch(ref currentWordFound, ref firstVisualization, ref searchedIndexes);

            // From here on removeDiacritics is true on every path, including when
            // DifferentTypesSearch is reached.
            removeDiacritics = true;

            // liche rozdrobeni do pole podle nezadoucich znaku ( " " tzn. mezer, "/", "(" a ")" )
            string[] divided = pomSearchedKeyword.Split(MbeSettings.GetNotSearchNeededChars());

            // The split uses pomSearchedKeyword, not searchedKeyword, because the variant searches
            // may have replaced its first or last letter.
            if (!currentWordFound)
            {
                if (divided.Length > 1)
                {
                    foreach (string str in divided)
                    {
                        // Each piece starts unfound, so every piece gets its own lookups. After
                        // the loop, currentWordFound reflects only the last non-empty piece.
                        currentWordFound = false;
                        this.searchedKeyword = str;

                        // A leading separator or two adjacent separators produce empty entries in
                        // the split result, and those are skipped.
                        if (!String.IsNullOrEmpty(this.searchedKeyword)) // pro polozky typu " example" - prvni polozka po rozdeleni je vzdy prazdna
                        {
                            // primary index search with diacritics
                            removeDiacritics = false;
                            PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);

                            // primary index search without diacritics
                            removeDiacritics = true;
                            if (!currentWordFound) // in the case that nothing has been found previously
                            {
                                PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
                            }

                            // Up to five shortening steps, and none once a piece is two characters
                            // long. Example: "abcdefg" is tried as "abcdef", "abcde", "abcd",
                            // "abc" and "ab", stopping at the first hit. Each step tries with
                            // diacritics first and then without.
                            for (int i = 0; !currentWordFound && i <= 4; i++)
                            {
                                if (this.searchedKeyword.Length > 2)
                                {
                                    this.searchedKeyword = this.searchedKeyword.Remove(this.searchedKeyword.Length - 1);

                                    // primary index search with diacritics
                                    removeDiacritics = false;
                                    PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);

                                    // primary index search without diacritics
                                    removeDiacritics = true;
                                    if (!currentWordFound) // in the case that nothing has been found previously
                                    {
                                        PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (!currentWordFound)
            {
                // Only a keyword with no separator characters reaches the shortening below. Note
                // that searchedKeyword here is whatever the variant searches left, so "nas" would
                // enter this loop as "naš".
                if (divided.Length == 1)
                {
                    for (int k = 0; !currentWordFound && k <= 4; k++)
                    {
                        if (this.searchedKeyword.Length > 2)
                        {
                            // An equal length means no letter has been dropped yet. The ý and a
                            // replacements keep the length, so the iteration after a replacement
                            // takes this branch again and then drops a letter through the default
                            // case.
                            if (this.searchedKeyword.Length == pomSearchedKeyword.Length)
                            {
                                // The comparison is exact and case-sensitive, so an upper-case 'Á'
                                // takes the default branch.
                                switch (this.searchedKeyword[this.searchedKeyword.Length - 1])
                                {
                                    // Example: "nová" is tried as "nový". The next iteration sees
                                    // 'ý' at full length and tries "nov", and then "no". A
                                    // two-letter keyword is never shortened.
                                    case 'á':   // prvni hledani pokud nenajde nic probehne i druhe s diacritics
                                    case 'é':
                                    case 'ó':
                                    case 'ú':
                                    case 'ů':
                                        this.searchedKeyword = this.searchedKeyword.Remove(this.searchedKeyword.Length - 1);
                                        this.searchedKeyword += "ý";
                                        PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
                                        break;

                                    // poslednim a posledne predposlednim pismenkem slova zameni
                                    case 'u':
                                    case 'y':
                                        // The swap to 'a' happens only on the first iteration.
                                        // Example: "hrady" is tried as "hrada", then "hrad", "hra"
                                        // and "hr".
                                        if (k == 0)
                                        {
                                            this.searchedKeyword = this.searchedKeyword.Remove(this.searchedKeyword.Length - 1);
                                            this.searchedKeyword += "a";
                                            PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
                                        }
                                        break;

                                    default:
                                        // Any other final letter is simply dropped and the shorter
                                        // keyword searched.
                                        this.searchedKeyword = this.searchedKeyword.Remove(this.searchedKeyword.Length - 1);
                                        PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
                                        break;
                                }
                            }
                            else
                            {
                                // Once the keyword is shorter than the original, each iteration
                                // drops one more letter until the keyword is two characters long
                                // or a hit is found.
                                this.searchedKeyword = this.searchedKeyword.Remove(this.searchedKeyword.Length - 1);
                                PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
                            }
                        }
                    }
                }
            }

            // The second phase tracks its own hits, so currentWordFound is cleared.
            // firstVisualization is kept, so a primary hit that was already shown is not replaced.
            currentWordFound = false;
            this.searchedKeyword = pomSearchedKeyword;
            // The full capped keyword is searched in user dictionaries, phrases and amendments,
            // and also in substrings, subject to the guards in DifferentTypesSearch.
            DifferentTypesSearch(true, true, true, ref currentWordFound, ref firstVisualization, ref searchedIndexes);

            if (!currentWordFound)
            {
                // Pieces are only searched in user dictionaries and, when no primary has been
                // collected in this call, in translations, because all three flags are passed as
                // false.
                if (divided.Length > 1)
                {
                    foreach (string str in divided)
                    {
                        currentWordFound = false;
                        this.searchedKeyword = str;

                        if (!String.IsNullOrEmpty(this.searchedKeyword)) // pro polozky typu " example" - prvni polozka po rozdeleni je vzdy prazdna
                        {
                            DifferentTypesSearch(false, false, false, ref currentWordFound, ref firstVisualization, ref searchedIndexes);

                            for (int i = 0; !currentWordFound && i <= 4; i++)
                            {
                                // Pieces here are shortened down to a single character (length
                                // greater than 1), unlike the primary passes, which stop at two.
                                if (this.searchedKeyword.Length > 1)
                                {
                                    this.searchedKeyword = this.searchedKeyword.Remove(this.searchedKeyword.Length - 1);

                                    DifferentTypesSearch(false, false, false, ref currentWordFound, ref firstVisualization, ref searchedIndexes);
                                }
                            }
                        }
                    }
                }
            }
            
            // One display event carries everything gathered during this call, including duplicates
            // from overlapping passes.
            if (!performanceSearch)
            {
                DataToDisplayEventArgs e = new DataToDisplayEventArgs(searchedIndexes);
                OnDataToDisplay(e);
            }
            // Resetting here makes a background (non-visual) search apply to a single call only.
            performanceSearch = false;

            return searchedIndexes;
        }

        /// <summary>
        /// Tries the keyword with its first letter replaced by ž, š, č or ř when it begins with z,
        /// s, c or r, ignoring case. The replaced keyword stays in searchedKeyword and is used by
        /// the end-variant search and the single-word shortening loop.
        /// </summary>
        private void DiacriticsStartAlternativesSearch(ref bool currentWordFound, ref bool firstVisualization,
                                                       ref SearchedIndexes searchedIndexes)
        {
            if (searchedKeyword.StartsWith("z", true, CultureInfo.CurrentCulture))
            {
                // Example: "zena" becomes "žena". The length is kept, and an upper-case 'Z' is
                // also replaced by the lower-case 'ž'. A one-letter "z" becomes "ž" because
                // Substring(1, 0) is empty.
                searchedKeyword = 'ž' + searchedKeyword.Substring(1, searchedKeyword.Length - 1);
                PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
            }
            // Each check sees the keyword as left by the previous one. After a replacement the
            // first letter is no longer plain, so normally at most one of the four applies.
            if (searchedKeyword.StartsWith("s", true, CultureInfo.CurrentCulture))
            {
                searchedKeyword = 'š' + searchedKeyword.Substring(1, searchedKeyword.Length - 1);
                PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
            }
            if (searchedKeyword.StartsWith("c", true, CultureInfo.CurrentCulture))
            {
                searchedKeyword = 'č' + searchedKeyword.Substring(1, searchedKeyword.Length - 1);
                PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
            }
            if (searchedKeyword.StartsWith("r", true, CultureInfo.CurrentCulture))
            {
                searchedKeyword = 'ř' + searchedKeyword.Substring(1, searchedKeyword.Length - 1);
                PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
            }
        }

        /// <summary>
        /// Works like the start variant but replaces the last letter, and it works on the keyword
        /// the start variant may already have changed. Example: "zes" first becomes "žes" and then
        /// "žeš".
        /// </summary>
        private void DiacriticsEndAlternativesSearch(ref bool currentWordFound, ref bool firstVisualization,
                                                     ref SearchedIndexes searchedIndexes)
        {
            if (searchedKeyword.EndsWith("z", true, CultureInfo.CurrentCulture))
            {
                // The length is unchanged, so the single-word loop in Search still treats the
                // result as unshortened.
                searchedKeyword = searchedKeyword.Substring(0, searchedKeyword.Length - 1) + 'ž';
                PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
            }
            if (searchedKeyword.EndsWith("s", true, CultureInfo.CurrentCulture))
            {
                searchedKeyword = searchedKeyword.Substring(0, searchedKeyword.Length - 1) + 'š';
                PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
            }
            if (searchedKeyword.EndsWith("c", true, CultureInfo.CurrentCulture))
            {
                searchedKeyword = searchedKeyword.Substring(0, searchedKeyword.Length - 1) + 'č';
                PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
            }
            if (searchedKeyword.EndsWith("r", true, CultureInfo.CurrentCulture))
            {
                searchedKeyword = searchedKeyword.Substring(0, searchedKeyword.Length - 1) + 'ř';
                PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
            }
        }

        /// <summary>
        /// Method only for PLW reading. It works without diacritics.
        /// </summary>
        internal SearchedIndexes SplittedWordsSearch(string searchedKeyword)
        {
            // default variables
            bool currentWordFound;  // indicates whether the intended result of the searching has been found
            // Differs from Search: it trims the characters from GetNotNeededChars, skips the
            // diacritic variants, and searches a single word in full before shortening it. It also
            // raises an interim display event after the primary phase and a final one through
            // OnDataToDisplayWithoutInvoke. mainFrm is not set here.
            bool firstVisualization;    // indicates whether the first visualization in the main application window has been done

            currentWordFound = false;
            firstVisualization = false;

            // A null keyword throws here, at Trim.
            searchedKeyword = searchedKeyword.Trim(MbeSettings.GetNotNeededChars());  // all whitespaces are removed

            // In the case that the keyword is too long, a new shortened keyword is created.
            if (searchedKeyword.Length > 256)
            {
                this.searchedKeyword = searchedKeyword.Remove(256);
            }
            else
            {
                this.searchedKeyword = searchedKeyword;
            }

            // vsechny nalezene indexy
            SearchedIndexes searchedIndexes = new SearchedIndexes();
            searchedIndexes.primaries = new ArrayList();
            searchedIndexes.phrases = new ArrayList();
            searchedIndexes.translations = new ArrayList();
            searchedIndexes.users = new ArrayList();
            searchedIndexes.amendments = new ArrayList();

            // Saved before the split so that the second phase can restore the full, capped
            // keyword.
            pomSearchedKeyword = this.searchedKeyword;

            // liche rozdrobeni do pole podle nezadoucich znaku ( " " tzn. mezer, "/", "(" a ")" atd.)
            string[] divided = this.searchedKeyword.Split(MbeSettings.GetNotSearchNeededChars());

            if (!currentWordFound)
            {
                // Pieces are handled exactly as in Search: searched with and without diacritics,
                // then shortened letter by letter while longer than two characters.
                if (divided.Length > 1)
                {
                    foreach (string str in divided)
                    {
                        currentWordFound = false;
                        this.searchedKeyword = str;
                       
                        if (!String.IsNullOrEmpty(this.searchedKeyword)) // pro polozky typu " example" - prvni polozka po rozdeleni je vzdy prazdna
                        {
                            // primary index search with diacritics
                            removeDiacritics = false;
                            PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);

                            // primary index search without diacritics
                            removeDiacritics = true;
                            if (!currentWordFound) // in the case that nothing has been found previously
                            {
                                PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
                            }

                            for (int i = 0; !currentWordFound && i <= 4; i++)
                            {
                                if (this.searchedKeyword.Length > 2)
                                {
                                    this.searchedKeyword = this.searchedKeyword.Remove(this.searchedKeyword.Length - 1);

                                    // primary index search with diacritics
                                    removeDiacritics = false;
                                    PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);

                                    // primary index search without diacritics
                                    removeDiacritics = true;
                                    if (!currentWordFound) // in the case that nothing has been found previously
                                    {
                                        PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (!currentWordFound)
            {
                if (divided.Length == 1)
                {
                    // primary index search with diacritics
                    removeDiacritics = false;
                    // Unlike Search, the whole single word is searched here, first with diacritics
                    // kept and then without, before any shortening.
                    PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);

                    // primary index search without diacritics
                    removeDiacritics = true;
                    if (!currentWordFound) // in the case that nothing has been found previously
                    {
                        PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
                    }

                    // removeDiacritics is still true from the preceding pass, so every shortened
                    // or altered form is searched without diacritics. The letter rules are the
                    // same as in Search.
                    for (int k = 0; !currentWordFound && k <= 4; k++)
                    {
                        if (this.searchedKeyword.Length > 2)
                        {
                            if (this.searchedKeyword.Length == pomSearchedKeyword.Length)
                            {
                                switch (this.searchedKeyword[this.searchedKeyword.Length - 1])
                                {
                                    case 'á':   // prvni hledani pokud nenajde nic probehne i druhe s diacritics
                                    case 'é':
                                    case 'ó':
                                    case 'ú':
                                    case 'ů':
                                        this.searchedKeyword = this.searchedKeyword.Remove(this.searchedKeyword.Length - 1);
                                        this.searchedKeyword += "ý";
                                        PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
                                        break;

                                    // poslednim a posledne predposlednim pismenkem slova zameni
                                    case 'u':
                                    case 'y':
                                        if (k == 0)
                                        {
                                            this.searchedKeyword = this.searchedKeyword.Remove(this.searchedKeyword.Length - 1);
                                            this.searchedKeyword += "a";
                                            PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
                                        }
                                        break;

                                    default:
                                        this.searchedKeyword = this.searchedKeyword.Remove(this.searchedKeyword.Length - 1);
                                        PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
                                        break;
                                }

                            }
                            else
                            {
                                this.searchedKeyword = this.searchedKeyword.Remove(this.searchedKeyword.Length - 1);
                                PrimariesSearchFirst(ref currentWordFound, ref firstVisualization, ref searchedIndexes);
                            }
                        }
                    }
                }
            }

            // Interim display of the primary results, raised before the slower phase below begins.
            if (!performanceSearch)
            {
                DataToDisplayEventArgs e1 = new DataToDisplayEventArgs(searchedIndexes);
                OnDataToDisplay(e1);
            }

            currentWordFound = false;
            this.searchedKeyword = pomSearchedKeyword;
            // As in Search, the full keyword is searched across user dictionaries, phrases,
            // amendments and substrings. currentWordFound was cleared just before.
            DifferentTypesSearch(true, true, true, ref currentWordFound, ref firstVisualization, ref searchedIndexes);

            if (!currentWordFound)
            {
                if (divided.Length > 1)
                {
                    foreach (string str in divided)
                    {
                        currentWordFound = false;
                        this.searchedKeyword = str;

                        if (!String.IsNullOrEmpty(this.searchedKeyword)) // pro polozky typu " example" - prvni polozka po rozdeleni je vzdy prazdna
                        {
                            DifferentTypesSearch(false, false, false, ref currentWordFound, ref firstVisualization, ref searchedIndexes);

                            for (int i = 0; !currentWordFound && i <= 4; i++)
                            {
                                if (this.searchedKeyword.Length > 1)
                                {
                                    this.searchedKeyword = this.searchedKeyword.Remove(this.searchedKeyword.Length - 1);

                                    DifferentTypesSearch(false, false, false, ref currentWordFound, ref firstVisualization, ref searchedIndexes);
                                }
                            }
                        }
                    }
                }
            }

            // The final results are raised through OnDataToDisplayWithoutInvoke instead of
            // OnDataToDisplay, after the interim event above.
            if (!performanceSearch)
            {
                DataToDisplayEventArgs e = new DataToDisplayEventArgs(searchedIndexes);
                OnDataToDisplayWithoutInvoke(e);
            }
            performanceSearch = false;

            return searchedIndexes;
        }

        /// <summary>
        /// Runs PrimarySearch with whatever searchedKeyword and removeDiacritics the caller has
        /// set, and records whether it found anything.
        /// </summary>
        private void PrimariesSearchFirst(ref bool currentWordFound, ref bool firstVisualization, ref SearchedIndexes searchedIndexes)
        {
            SearchedIndexes localSearchedIndexes = new SearchedIndexes();
            localSearchedIndexes.primaries = new ArrayList();

            localSearchedIndexes.primaries = PrimarySearch();
            // Only a phase's first hit sets the found flag. Later hits in the same phase are still
            // collected but change no flags.
            if (!currentWordFound)
            {
                if (localSearchedIndexes.primaries.Count > 0)
                {
                    currentWordFound = true;
                    // firstVisualization lives for the whole call, so only the very first hit
                    // across all passes is shown.
                    if (!firstVisualization)
                    {
                        firstVisualization = true;
                        Keyword keyword = (Keyword)localSearchedIndexes.primaries[0];

                        if (!performanceSearch)
                        {
                            // currentKeyword and currentUserKeyword are kept exclusive: setting
                            // one clears the other.
                            currentKeyword = keyword;
                            currentUserKeyword = null;

                            // visualization
                            DataToVisualizeEventArgs e = new DataToVisualizeEventArgs(keyword, null, null);
                            OnDataToVisualize(e);
                        }
                    }
                }
            }
            // Results are appended whether or not a hit was already found, and duplicates from
            // repeated passes are not removed.
            searchedIndexes.primaries.AddRange(localSearchedIndexes.primaries);
        }

        /// <summary>
        /// Searches the current searchedKeyword in the other dictionary types, in a fixed order:
        /// user dictionaries, phrases, amendments, substrings of primaries, and translations. The
        /// order decides which hit is shown when nothing has been shown yet. The three bool flags
        /// switch off phrases, amendments and substring search for per-piece calls.
        /// </summary>
        private void DifferentTypesSearch(bool searchInPhrases, bool searchInAmendments, bool currentlySearchInSubstrings,
                                          ref bool currentWordFound, ref bool firstVisualization,
                                          ref SearchedIndexes searchedIndexes)
        {
            SearchedIndexes localSearchedIndexes = new SearchedIndexes();
            localSearchedIndexes.primaries = new ArrayList();
            localSearchedIndexes.phrases = new ArrayList();
            localSearchedIndexes.translations = new ArrayList();
            localSearchedIndexes.users = new ArrayList();
            localSearchedIndexes.amendments = new ArrayList();

            // User dictionaries are always searched, whatever the flags.
            localSearchedIndexes.users = UserDictionariesSearch();
            if (!currentWordFound)
            {
                if (localSearchedIndexes.users.Count > 0)
                {
                    currentWordFound = true;
                    if (!firstVisualization)
                    {
                        firstVisualization = true;
                        UserKeyword userKeyword = (UserKeyword)localSearchedIndexes.users[0];

                        // This branch sets the current user keyword and raises its event without
                        // checking performanceSearch, unlike the other branches.
                        currentKeyword = null;
                        currentUserKeyword = userKeyword;

                        // visualization
                        UserDataToVisualizeEventArgs e = new UserDataToVisualizeEventArgs(userKeyword);
                        OnUserDataToVisualize(e);
                    }
                }
            }
            searchedIndexes.users.AddRange(localSearchedIndexes.users);

            // pokud je povoleno hledani ve vsech slovnicich
            if (searchInPhrases)
            {
                // Phrases, and amendments below, are searched only when the caller allows it.
                // Search passes true only for the full keyword.
                localSearchedIndexes.phrases = PhraseSearch();
                if (!currentWordFound)
                {
                    if (localSearchedIndexes.phrases.Count > 0)
                    {
                        currentWordFound = true;
                        if (!firstVisualization)
                        {
                            firstVisualization = true;
                            Keyword keyword = (Keyword)localSearchedIndexes.phrases[0];

                            if (!performanceSearch)
                            {
                                currentKeyword = keyword;
                                currentUserKeyword = null;

                                // visualization
                                DataToVisualizeEventArgs e = new DataToVisualizeEventArgs(keyword, null, null);
                                OnDataToVisualize(e);
                            }
                        }
                    }
                }
                searchedIndexes.phrases.AddRange(localSearchedIndexes.phrases);
            }

            if (searchInAmendments)
            {
                localSearchedIndexes.amendments = AmendmentSearch();
                if (!currentWordFound)
                {
                    if (localSearchedIndexes.amendments.Count > 0)
                    {
                        currentWordFound = true;
                        if (!firstVisualization)
                        {
                            firstVisualization = true;
                            Keyword keyword = (Keyword)localSearchedIndexes.amendments[0];

                            if (!performanceSearch)
                            {
                                currentKeyword = keyword;
                                currentUserKeyword = null;

                                // visualization
                                DataToVisualizeEventArgs e = new DataToVisualizeEventArgs(keyword, null, null);
                                OnDataToVisualize(e);
                            }
                        }
                    }
                }
                searchedIndexes.amendments.AddRange(localSearchedIndexes.amendments);
            }

            // Substring search needs the flag and a keyword of at least two characters, so a
            // one-letter keyword is never matched as a substring.
            if (currentlySearchInSubstrings && searchedKeyword.Length > 1)
            {
                // user wants search always in substrings
                if (MbeApp.settings.SearchAlwaysInSubstrings)
                {
                    // searchInSubstrings is switched on only for this PrimarySearch call and back
                    // off immediately afterwards. The other lookups and later passes run in exact
                    // mode.
                    searchInSubstrings = true;

                    localSearchedIndexes.primaries = PrimarySearch();
                    if (!currentWordFound)
                    {
                        if (localSearchedIndexes.primaries.Count > 0)
                        {
                            currentWordFound = true;
                            if (!firstVisualization)
                            {
                                firstVisualization = true;
                                Keyword keyword = (Keyword)localSearchedIndexes.primaries[0];

                                if (!performanceSearch)
                                {
                                    currentKeyword = keyword;
                                    currentUserKeyword = null;

                                    // visualization
                                    DataToVisualizeEventArgs e = new DataToVisualizeEventArgs(keyword, null, null);
                                    OnDataToVisualize(e);
                                }
                            }
                        }
                    }
                    searchInSubstrings = false;
                    searchedIndexes.primaries.AddRange(localSearchedIndexes.primaries);
                }
                else // user wants to search in substrings in the case that this word is not included main dicitonary
                {
                    // Without the always-substrings setting, substrings are searched only when
                    // nothing in this phase has been found so far.
                    if (!currentWordFound)
                    {
                        searchInSubstrings = true;

                        localSearchedIndexes.primaries = PrimarySearch();
                        if (localSearchedIndexes.primaries.Count > 0)
                        {
                            currentWordFound = true;
                            if (!firstVisualization)
                            {
                                firstVisualization = true;
                                Keyword keyword = (Keyword)localSearchedIndexes.primaries[0];

                                if (!performanceSearch)
                                {
                                    currentKeyword = keyword;
                                    currentUserKeyword = null;

                                    // visualization
                                    DataToVisualizeEventArgs e = new DataToVisualizeEventArgs(keyword, null, null);
                                    OnDataToVisualize(e);
                                }
                            }
                        }
                        searchInSubstrings = false;
                        searchedIndexes.primaries.AddRange(localSearchedIndexes.primaries);
                    }
                }
            }

            // Translations are searched only as a last resort: nothing found in this phase and no
            // primary collected anywhere in the call. A single earlier primary hit therefore rules
            // translations out for the rest of the call.
            if (!currentWordFound && searchedIndexes.primaries.Count == 0)
            {
                localSearchedIndexes.translations = TranslationSearch();
                if (localSearchedIndexes.translations.Count > 0)
                {
                    currentWordFound = true;
                    if (!firstVisualization)
                    {
                        firstVisualization = true;
                        Keyword keyword = (Keyword)localSearchedIndexes.translations[0];

                        if (!performanceSearch)
                        {
                            currentKeyword = keyword;
                            currentUserKeyword = null;

                            // visualization
                            DataToVisualizeEventArgs e = new DataToVisualizeEventArgs(keyword, null, null);
                            OnDataToVisualize(e);
                        }
                    }
                }
                searchedIndexes.translations.AddRange(localSearchedIndexes.translations);
            }
        }

        /// <summary>
        /// Searches for a word in a particular multimedia index in a given file.
        /// </summary>
        /// <param name="file">A full name of the file.</param>
        /// <returns>The found keyword, or null.</returns>
        internal Keyword MultimediaIndexSearch(string file, string searchedKeyword)
        {
            // Looks up searchedKeyword in the pronunciation, image, audio and video indexes of one
            // file. It returns a Keyword or null if the file does not exist or nothing matches.
            // The shared search fields are saved first and restored before returning, so a search
            // in progress keeps its keyword and mode.
            int startOfIndexBlockPosition;  // a start position of an index block
            int indexBlocksCount;            // a number of index blocks
            bool pomSearchInSubstrings = searchInSubstrings;

            // Media lookups are always exact, whatever mode the caller was in.
            searchInSubstrings = false;
            
            Keyword mediaKeyword = null; // vysledek

            // docasne ponechani deklarace a inicializace
            string savedSearchedKeyword = this.searchedKeyword;

            // The lookup helpers read searchedKeyword, so the parameter is copied into the field
            // for the duration of this call.
            this.searchedKeyword = searchedKeyword;
            
            // Searching through the dictionary.
            FileInfo fileInfo = new FileInfo(file);
            // A missing file skips all reading and returns null.
            if (fileInfo.Exists)
            {
                // A current book.
                Book book = new Book();
                book.FileName = file;
                book.Name = file;

                // The stream is closed by the Close call below. If an exception is thrown before
                // that call, it propagates with the stream still open and the saved fields not
                // restored.
                FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read);
                // Called before the loop, which then reads indexesTypeData.
                IndexesStartPosition(fileStream); // hledani index bloku

                foreach (IndexTypeData indexTypeData in indexesTypeData)
                {
                    // Only these four index types are searched; any other type in the file is
                    // ignored.
                    if (indexTypeData.indexType == "pronunciation" || indexTypeData.indexType == "image" || indexTypeData.indexType == "audio" || indexTypeData.indexType == "video") // only for these indexes
                    {
                        // Set before FindBlock and FindIndex so that they work on this index type.
                        currentIndexTypeData = indexTypeData;

                        startOfIndexBlockPosition = indexTypeData.indexCurrentBlock;
                        indexBlocksCount = indexTypeData.indexBlocksCount;

                        ArrayList foundIndexes = new ArrayList();

                        // With no blocks, the empty list stands and this index type contributes
                        // nothing.
                        if (indexBlocksCount > 0)
                        {
                            foundIndexes = FindIndex(fileStream, book, FindBlock(fileStream, startOfIndexBlockPosition, indexBlocksCount),
                                                     startOfIndexBlockPosition);
                        }

                        if (foundIndexes.Count > 0)
                        {
                            // A later matching index type overwrites an earlier one, so the last
                            // type in indexesTypeData order that has a hit decides the result.
                            mediaKeyword = (Keyword) foundIndexes[0]; // nacitaji se indexy dle abecedy a prvni je ten prave hledany
                        }
                    }
                }
                fileStream.Close();
            }

            // Restores the caller's keyword and substring mode. The order relative to the return
            // does not matter, because mediaKeyword is already set.
            this.searchedKeyword = savedSearchedKeyword; // docasny hack obraceni spravne hodnoty
            searchInSubstrings = pomSearchInSubstrings;

            return mediaKeyword;
        }
    }
}
