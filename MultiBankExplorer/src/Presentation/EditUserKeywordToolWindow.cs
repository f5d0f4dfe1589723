using System;
using MultiBankExplorer.Data;

namespace MultiBankExplorer.Presentation
{
    /// <summary>
    /// The new-keyword window filled with a keyword; saving replaces the keyword at the selected
    /// dictionary's EditedKeywordIndex and closes the window.
    /// </summary>
    class EditUserKeywordToolWindow : NewUserKeywordToolWindow
    {
        internal EditUserKeywordToolWindow(string index, string translation)
        {
            Controls["newUserKeywordKeywordTxtBox"].Text = index;
            Controls["newUserKeywordTranslationTxtBox"].Text = translation;
        }

        protected override void newUserKeywordAddBtn_Click(object sender, EventArgs e)
        {
            string index = Controls["newUserKeywordKeywordTxtBox"].Text;
            if (String.IsNullOrEmpty(index.Trim()))
            {
                // The base window refuses an empty keyword with its message.
                base.newUserKeywordAddBtn_Click(sender, e);
                return;
            }
            UserDict dictionary = MbeApp.userDictionaries.SelectedUserDictionary;
            dictionary.RemoveKeyword(dictionary.EditedKeywordIndex);
            dictionary.AddKeyword(index, Controls["newUserKeywordTranslationTxtBox"].Text);
            this.Close();
        }
    }
}
