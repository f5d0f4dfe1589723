/*
 * Runs the application searcher against the scratch folder's books. It checks the events a search
 * raises, its stages from headwords to translations, word splitting, the entry page built for a
 * hit, user dictionary keywords, and media lookup in a large book built by BookWriter.
 * MbeFolder.Summary turns each result into a short string to compare.
 */
using System;
using System.IO;
using System.Linq;
using MultiBankExplorer;
using MultiBankExplorer.Data;
using MultiBankExplorer.Logic;
using Xunit;

namespace MbeTests
{
    [Collection("MultiBankExplorer")]
    public class SearchTests : MbeTest
    {
        public SearchTests(MbeFolder folder) : base(folder) { }

        [Fact]
        public void SearchListsTheHitsAndShowsTheFirst()
        {
            Keyword shown = null;
            SearchedIndexes listed = null;
            MbeApp.appSearcher.DataToVisualize += (s, e) => shown = e.VisualizedKeyword;
            MbeApp.appSearcher.DataToDisplay += (s, e) => listed = e.SearchedIndexes;

            // Surrounding spaces are trimmed; the first hit goes to DataToVisualize and the result
            // lists go to DataToDisplay.
            MbeApp.appSearcher.Search("  dog ", null);

            Assert.Equal("dog", shown.Title);
            Assert.Equal("English-Czech", shown.KeywordBook.Name);
            Assert.Equal("primaries:dog", MbeFolder.Summary(listed));
        }

        [Theory]
        [InlineData("ZENA", "primaries:žena")]            // case, then diacritics ignored
        [InlineData("sál", "primaries:sál,šál")]          // first-letter accent variant
        [InlineData("kos", "primaries:kos,koš")]          // last-letter accent variant
        [InlineData("pes žena", "primaries:pes,žena")]    // separator split
        [InlineData("nová", "primaries:nový")]            // final long vowel to ý
        [InlineData("kosy", "primaries:kos,koš")]         // final y to a, then letters removed
        [InlineData("ornin", "primaries:morning")]        // substrings when nothing else is found
        [InlineData("good morning", "primaries:morning phrases:good morning")]
        [InlineData("kočka", "translations:kočka")]       // translations as the last resort
        [InlineData("pes", "primaries:pes")]              // a translation of dog too, not searched
        [InlineData("xyz", "")]
        public void SearchStages(string keyword, string expected)
        {
            Assert.Equal(expected, MbeFolder.Summary(MbeApp.appSearcher.Search(keyword, null)));
        }

        [Theory]
        [InlineData(false, "amendments:colour")]
        [InlineData(true, "primaries:colourful amendments:colour")]
        public void SubstringsAfterAHitOnlyWhenAlwaysSet(bool always, string expected)
        {
            // When the setting is off, the amendment hit for colour ends the search; when it is
            // on, substrings are searched as well and colourful is found.
            MbeApp.settings.SearchAlwaysInSubstrings = always;
            Assert.Equal(expected, MbeFolder.Summary(MbeApp.appSearcher.Search("colour", null)));
        }

        [Fact]
        public void SplittedWordsSearchTrimsAndSearchesEachWord()
        {
            // Brackets, commas and the final period are trimmed, and the hits keep the words'
            // order, pes before kos.
            Assert.Equal("primaries:pes,kos", MbeFolder.Summary(MbeApp.appSearcher.SplittedWordsSearch("(pes, kos.)")));
        }

        [Fact]
        public void EntryPageHasItsBlocksAndImage()
        {
            // Deleting the image first lets the Exists check show that building the page wrote the
            // image to TemporaryDir.
            File.Delete(MbeSettings.TemporaryDir + "dog.png");
            MbeApp.appSearcher.Search("dog", null);

            // The "P", "psík" arguments are expected to mark psík, hence the class="marked" check.
            string html = AppDataFormater.DataToXml(MbeApp.appSearcher.currentKeyword, "P", "psík");

            foreach (string part in new[] { "<h2>", "MEDIA-BLOCK", "Translations", "Phrases", "hot dog", "GRAMMAR-BLOCK",
                                            "THEME-BLOCK", "ANTONYMS-BLOCK", "class=\"marked\"" })
                Assert.Contains(part, html);
            Assert.True(File.Exists(MbeSettings.TemporaryDir + "dog.png"));
        }

        [Fact]
        public void UserDictionaryKeywordIsFoundAndShown()
        {
            // The translation holds an escaped ampersand and a CRLF break; both of its lines must
            // show up in the page.
            MbeFolder.OpenUserDictionary("<Keyword><Index>kočička</Index><Translation>kitten &amp; cub\r\nsmall cat</Translation></Keyword>");
            UserKeyword shown = null;
            MbeApp.appSearcher.UserDataToVisualize += (s, e) => shown = e.VisualizedKeyword;

            // The search for kocicka, typed without diacritics, finds kočička.
            Assert.Equal("users:kočička", MbeFolder.Summary(MbeApp.appSearcher.Search("kocicka", null)));
            string html = AppDataFormater.UserDataToXml(shown);
            Assert.Contains("<h2>kočička</h2>", html);
            Assert.Contains("kitten &amp; cub", html);
            Assert.Contains("small cat", html);
        }

        /// <summary>
        /// A media index of three blocks (1092 keys each) with data in two blocks: keys at the
        /// block edges are found and their data decoded.
        /// </summary>
        [Theory]
        [InlineData("k0000", true)]
        [InlineData("k1091", true)]
        [InlineData("k1092", true)]
        [InlineData("k2183", true)]
        [InlineData("k2184", true)]
        [InlineData("k2499", true)]
        [InlineData("a", false)]
        [InlineData("k10", false)]
        [InlineData("k2500", false)]
        public void MediaFoundAtBlockEdgesAndDecoded(string name, bool exists)
        {
            // The book lives in the collection's scratch folder, so it is written once and reused
            // by every case.
            string book = Path.Combine(folder.Dir, "big.mbb");
            if (!File.Exists(book))
            {
                BookWriter writer = new BookWriter();
                // Five-character keys take 15 bytes each, so k0000–k1091, k1092–k2183 and
                // k2184–k2499 fill the three blocks, with k1091/k1092 and k2183/k2184 on either
                // side of a boundary.
                for (int i = 0; i < 2500; i++)
                    writer.Add(System.Text.Encoding.UTF8.GetBytes("data of k" + i.ToString("0000")), "image:k" + i.ToString("0000"));
                writer.Save(book, "Big", "", true);
            }

            // "a" sorts before all keys, "k10" falls between k0999 and k1000, and "k2500" comes
            // after the last key.
            Assert.Equal(exists, MbeApp.appSearcher.MultimediaIndexSearch(book, name) != null);
            if (exists)
            {
                MbeApp.multimediaDataLoader.CreateAndLoadMultimediaFile(name, "I", book);
                // The loader writes the decoded data to a file named after the key in
                // TemporaryDir.
                Assert.Equal("data of " + name, File.ReadAllText(MbeSettings.TemporaryDir + name));
            }
        }
    }
}
