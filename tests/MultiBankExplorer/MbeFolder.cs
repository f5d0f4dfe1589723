using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MultiBankExplorer;
using MultiBankExplorer.Data;
using MultiBankExplorer.Logic;
using Xunit;

namespace MbeTests
{
    [CollectionDefinition("MultiBankExplorer")]
    public class MbeCollection : ICollectionFixture<MbeFolder> { }

    /// <summary>
    /// A scratch program folder holding copies of the shipped Dictionaries, Settings and
    /// ViewerData, made the working folder (the program finds its files relative to it).
    /// </summary>
    public class MbeFolder : IDisposable
    {
        internal static readonly string Output = AppDomain.CurrentDomain.BaseDirectory;
        internal readonly string Dir = Path.Combine(Path.GetTempPath(), "mbe-tests-" + Guid.NewGuid().ToString("N"));

        public MbeFolder()
        {
            string booksFolder = Environment.GetEnvironmentVariable("MBE_WRITE_BOOKS");
            if (!String.IsNullOrEmpty(booksFolder))
                BookWriter.WriteShippedBooks(booksFolder);

            foreach (string folder in new[] { "Dictionaries", "Settings", "ViewerData" })
            {
                Directory.CreateDirectory(Path.Combine(Dir, folder));
                foreach (string file in Directory.GetFiles(Path.Combine(Output, folder)))
                    File.Copy(file, Path.Combine(Dir, folder, Path.GetFileName(file)));
            }
        }

        /// <summary>
        /// The scratch folder as the working folder, a new bookcase from the shipped Books.xml, a
        /// new searcher and the default settings.
        /// </summary>
        internal void Reset()
        {
            Environment.CurrentDirectory = Dir;
            File.Copy(Path.Combine(Output, "Settings", "Books.xml"), Path.Combine(Dir, "Settings", "Books.xml"), true);
            NewBookcase();
            MbeApp.appSearcher = new AppSearcher();
            MbeApp.settings.SearchAlwaysInSubstrings = false;
        }

        /// <summary>
        /// A new bookcase read from the files, as at the program's start.
        /// </summary>
        internal static Bookcase NewBookcase()
        {
            typeof(Bookcase).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            return MbeApp.bookcase = Bookcase.Instance;
        }

        /// <summary>
        /// Writes the user dictionary Mine.mbu holding the given Keyword elements and opens it
        /// at the end of the bookcase's open books.
        /// </summary>
        internal static string OpenUserDictionary(string keywords)
        {
            string file = UserDictionaries.DictionariesDir + "Mine.mbu";
            Directory.CreateDirectory(UserDictionaries.DictionariesDir);
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><UserDictionary><Language>cs</Language><Keywords>" +
                keywords + "</Keywords></UserDictionary>");
            MbeApp.bookcase.ActiveBooks.Add(new Book { FileName = file, Name = "Mine", Priority = (byte)MbeApp.bookcase.ActiveBooks.Count });
            MbeApp.bookcase.ActiveUserBooksCount++;
            return file;
        }

        /// <summary>
        /// The distinct titles of each non-empty result list, e.g. "primaries:kos,koš".
        /// </summary>
        internal static string Summary(SearchedIndexes found)
        {
            var lists = new[] { Tuple.Create("primaries", found.primaries), Tuple.Create("phrases", found.phrases),
                Tuple.Create("amendments", found.amendments), Tuple.Create("translations", found.translations) };
            var parts = lists.Where(l => l.Item2.Count > 0)
                .Select(l => l.Item1 + ":" + String.Join(",", l.Item2.Cast<Keyword>().Select(k => k.Title).Distinct()));
            if (found.users.Count > 0)
                parts = parts.Concat(new[] { "users:" + String.Join(",", found.users.Cast<UserKeyword>().Select(k => k.Index)) });
            return String.Join(" ", parts);
        }

        public void Dispose()
        {
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// A test in the scratch folder, which gives the working folder back when done (other tests
    /// in the collection need it).
    /// </summary>
    public abstract class MbeTest : IDisposable
    {
        protected readonly MbeFolder folder;

        protected MbeTest(MbeFolder folder)
        {
            this.folder = folder;
            folder.Reset();
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = MbeFolder.Output;
        }

        // Runs action, answering each modal box it opens (message boxes) with answer.
        protected static T Answer<T>(DialogResult answer, Func<T> action)
        {
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.DialogResult = answer; };
                timer.Start();
                return action();
            }
        }
    }
}
