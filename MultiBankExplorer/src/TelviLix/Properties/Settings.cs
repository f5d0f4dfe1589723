/*
 * Adds user-scoped switches to the TelviLix settings class: one search option, off by default, and
 * seven switches for blocks of the entry page, each on by default. It also adds a fixed list of
 * dictionary languages. Each value is read and written through the settings indexer under a string
 * key, and that key must equal the property name, because the setting is defined from the
 * property.
 */
using System.Collections;
using System.Configuration;

using MultiBankExplorer.Data;

namespace TelviLix.Properties {
    /// <summary>
    /// The user's search and display switches, and the languages a user dictionary can have.
    /// </summary>
    internal sealed partial class Settings {

        /// <summary>
        /// UserScopedSetting keeps a separate value for each user and lets it be changed at run
        /// time. DefaultSettingValue is the text parsed into the bool when the user has no saved
        /// value.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool SearchAlwaysInSubstrings {
            get { return (bool)this["SearchAlwaysInSubstrings"]; }
            set { this["SearchAlwaysInSubstrings"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool DisplayRightBlock {
            get { return (bool)this["DisplayRightBlock"]; }
            set { this["DisplayRightBlock"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool DisplayMediaBlock {
            get { return (bool)this["DisplayMediaBlock"]; }
            set { this["DisplayMediaBlock"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool DisplayTranslationsBlock {
            get { return (bool)this["DisplayTranslationsBlock"]; }
            set { this["DisplayTranslationsBlock"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool DisplayPhrasesBlock {
            get { return (bool)this["DisplayPhrasesBlock"]; }
            set { this["DisplayPhrasesBlock"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool DisplayGrammarBlock {
            get { return (bool)this["DisplayGrammarBlock"]; }
            set { this["DisplayGrammarBlock"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool DisplayThemeBlock {
            get { return (bool)this["DisplayThemeBlock"]; }
            set { this["DisplayThemeBlock"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool DisplayAntonymsBlock {
            get { return (bool)this["DisplayAntonymsBlock"]; }
            set { this["DisplayAntonymsBlock"] = value; }
        }

        /// <summary>
        /// This is not a stored setting. The same four languages are built with each Settings
        /// instance, and the getter hands out that list itself, so a caller's change alters it for
        /// that instance.
        /// </summary>
        private ArrayList availableLanguages = new ArrayList(new Language[] {
            new Language("Czech", "cs"), new Language("English", "en"),
            new Language("German", "de"), new Language("Slovak", "sk") });

        internal ArrayList AvailableLanguages {
            get { return availableLanguages; }
        }
    }
}
