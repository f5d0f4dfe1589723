/*
 * Turns one stored entry, text marked up with short angle-bracket tags, into an XML document and
 * then into HTML through the book's XSL stylesheet. DataToXml splits the entry on its tags and
 * writes body text into a left block. It gathers media icons, translations, phrases, grammar,
 * theme pictures and antonyms into lists that become right and bottom blocks after the loop. Along
 * the way it writes shared state on MbeApp: parser flags, multimedia file lists, the displayed
 * keyword and the left block width. UserDataToXml builds a far smaller document, and both hand
 * their XML to DataToHtml.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Xml.Xsl;
using System.Windows.Forms;
using System.Media;
using System.IO;
using MultiBankExplorer.Data;
using TelviLix.Properties;

namespace MultiBankExplorer.Logic
{
    /// <summary>
    /// Keeps no state of its own, but its calls are not independent. Each DataToXml call replaces
    /// the shared pronunciation list and the displayed keyword that later calls read.
    /// </summary>
    class AppDataFormater : DataFormater
    {
        #region public methods

        /// <summary>
        /// Builds the XML for the keyword's entry and returns only the HTML that DataToHtml
        /// produces from it. One element gets an extra wrapper named after its tag plus -MARKED,
        /// such as P-MARKED: the one whose tag equals markedTextTag and whose text IsTextToMark
        /// accepts.
        /// </summary>
        internal static string DataToXml(Keyword keyword, string markedTextTag, string markedText)
        {
            // Both values live on the shared MbeApp.appHtmlParser and describe only the entry
            // being built, so they are reset first. The VID and image tags below set them again.
            MbeApp.appHtmlParser.ContainsImage = false;
            MbeApp.appHtmlParser.Pronunciations.Clear();
            StringBuilder data = new StringBuilder();

            data.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><DataToDisplay xml:space='preserve'>");

            string leftBandData = DataFormater.LoadData
                (keyword.KeywordBook.FileName, keyword.DataPos, keyword.DataLen);

            // Each alternative has one capture group, and Regex.Split inserts the captured tag
            // name between the pieces, so the array alternates text and tag. For example,
            // "x<H>dog<P>pes" gives ["x", "H", "dog", "P", "pes"]. Any one-character tag splits,
            // but longer names split only if listed; others such as HI, DP or KP stay inside the
            // text pieces.
            string[] tagsAndContents = Regex.Split
                (leftBandData, "<([^ ]{1})>|<(VID)>|<(ALT)>|<(EOB)>|<(TI)>|<(PT)>|<(PF)>|<(GN)>|<(GT)>|<(GK)>|<(GTK)>|" +
                                "<(AP)>|<(AT)>|<(TN)>|<(TV)>|<(TO)>|<(TOP)>|<(I)>|<(BR)>|<(oddGj/)>|<(oddGj2/)>|<(oddGj3/)>");

            string fullPathName = System.IO.Path.GetFullPath(".");

            char[] pathChars = new char[fullPathName.Length];
            for (int j = 0; j < fullPathName.Length; j++)
            {
                if (fullPathName[j] == '\\')
                {
                    pathChars[j] = '/';
                }
                else
                {
                    pathChars[j] = fullPathName[j];
                }
            }

            fullPathName = new string(pathChars);

            // Each flag lets only the first tag of its kind in this entry add a one-time item.
            // These are a line break before the first image, one audio icon and one video icon in
            // the media block.
            bool firstImageInEntry = true;

            bool firstAudioInEntry = true; //pro videa platnost stejna!!
            bool firstVideoInEntry = true;

            // These lists collect blocks that are written after the main text, each in the order
            // its tags occur.
            ArrayList mediaBlockList = new ArrayList();

            ArrayList translationsBlockList = new ArrayList();

            ArrayList phrasesBlockList = new ArrayList();

            ArrayList grammarBlockList = new ArrayList();

            ArrayList antonymsBlockList = new ArrayList();

            // Collects the theme pieces. A later TN, TV, TO or TOP tag overwrites an earlier one
            // of the same kind.
            var themePicture = new ThemePicture();

            // Turns true at a GN, GT, GK or GTK tag and false at the next EOB. It decides whether
            // a BR goes into the grammar list or into the main text.
            bool inGBlock = false;

            // Index 0 is the text before the first tag and is dropped. Odd indexes are tag names,
            // and i + 1 is always that tag's content, so even indexes are never visited on their
            // own.
            for (int i = 1; i < tagsAndContents.Length; i++)
            {
                if (i % 2 == 0)
                    continue;

                // The pattern is not anchored, so it matches any tag name that contains one of
                // these names. P, F and H fail it and go to the text branch. A name like TI, which
                // contains I, lands here, matches no case below and adds nothing.
                if (Regex.IsMatch(tagsAndContents[i], 
                    "(V)|(VID)|(I)|(A)|(C)|(AP)|(AT)|(TN)|(TV)|(TO)|(TOP)|(GN)|(GT)|(GK)|(GTK)" +
                            "|(BR)|(oddGj/)|(oddGj2/)|(oddGj3/)|(EOB)"))
                {
                    #region specific layout or color tags

                    // A break is added first when the next tag name, two places on, is S. If the
                    // entry ends with this tag, i + 2 lies past the array and
                    // IndexOutOfRangeException is thrown.
                    if (tagsAndContents[i] == "oddGj/")
                    {
                        if (tagsAndContents[i + 2] == "S")
                        {
                            data.Append("<BR/>");
                        }

                        data.Append("<oddGj/>");
                    }
                    if (tagsAndContents[i] == "oddGj2/")
                    {
                        data.Append("<oddGj2/>");
                    }
                    if (tagsAndContents[i] == "oddGj3/")
                    {
                        data.Append("<oddGj3/>");
                    }
                    // Closes the grammar section, so later BR tags go back into the main text.
                    if (tagsAndContents[i] == "EOB")
                    {
                        data.Append("<EOB/>");
                        inGBlock = false;
                        continue;
                    }
                    // The content is written as it stands, without entity replacement or
                    // PackSearchableWords, and followed by one space.
                    if (tagsAndContents[i] == "V")
                    {
                        data.Append("<" + tagsAndContents[i] + ">");
                        data.Append(tagsAndContents[i + 1] + " ");
                        data.Append("</" + tagsAndContents[i] + ">");
                        continue;
                    }
                    if (tagsAndContents[i] == "VID")
                    {
                        // The same speaker-icon img markup goes into the shared pronunciation list
                        // and inline into the text. The trimmed content is the file name, and the
                        // book's file name is carried in the book attribute.
                        MbeApp.appHtmlParser.Pronunciations.Add("<img id=\"" + tagsAndContents[i] + "\" file=\"" + tagsAndContents[i + 1].Trim() + "\" book=\"" + keyword.KeywordBook.FileName +
                            "\" style=\"vertical-align:middle;\" src=\"file:///" + fullPathName + "/ViewerData/vyklad_reproduktor.png\" alt=\"" + DynamicTexts.htmlPronunciationImage + "\"/> ");

                        data.Append("<" + tagsAndContents[i] + ">");
                        data.Append("<img id=\"" + tagsAndContents[i] + "\" file=\"" + tagsAndContents[i + 1].Trim() + "\" book=\"" + keyword.KeywordBook.FileName +
                            "\" style=\"vertical-align:middle;\" src=\"file:///" + fullPathName + "/ViewerData/vyklad_reproduktor.png\" alt=\"" + DynamicTexts.htmlPronunciationImage + "\"/> ");
                        data.Append("</" + tagsAndContents[i] + ">");
                        continue;
                    }
                    if (tagsAndContents[i] == "I")
                    {
                        // Only the entry's first image gets a line break in front; later images
                        // follow without one.
                        if (firstImageInEntry == true)
                        {
                            data.Append("<BR/>");
                            firstImageInEntry = false;
                        }

                        MbeApp.appHtmlParser.ContainsImage = true;

                        // A fresh loader is given the trimmed name, the tag and the book file. The
                        // img src then points at that name under MbeSettings.TemporaryDir.
                        var imageDataLoader = new MultimediaDataLoader();

                        imageDataLoader.CreateAndLoadMultimediaFile(tagsAndContents[i + 1].Trim(), "I", keyword.KeywordBook.FileName);

                        data.Append("<" + tagsAndContents[i] + ">");
                        data.Append("<img id=\"images\" height=\"80\" alt=\"\" src=\""
                            + MbeSettings.TemporaryDir + tagsAndContents[i + 1].Trim() + "\" />");
                        data.Append("</" + tagsAndContents[i] + ">");

                        // The name is appended to the shared MbeApp.multimediaDataLoader list.
                        // Unlike the audio and video lists, this method never clears it.
                        MbeApp.multimediaDataLoader.ImagesFileNamesList.Add(tagsAndContents[i + 1].Trim());

                        continue;
                    }
                    // TO produces a 120-high img that is kept in themePicture, not in the text,
                    // and written later inside the theme block.
                    if (tagsAndContents[i] == "TO")
                    {
                        MbeApp.appHtmlParser.ContainsImage = true;

                        var imageDataLoader = new MultimediaDataLoader();

                        imageDataLoader.CreateAndLoadMultimediaFile(tagsAndContents[i + 1].Trim(), "TO", keyword.KeywordBook.FileName);

                        var toData = new StringBuilder();

                        toData.Append("<" + tagsAndContents[i] + ">");
                        toData.Append("<img id=\"" + tagsAndContents[i] + "\" height=\"120\" src=\"" + MbeSettings.TemporaryDir + tagsAndContents[i + 1].Trim() + "\" />");
                        toData.Append("</" + tagsAndContents[i] + ">");

                        themePicture.TO = toData.ToString();

                        // TOSrc keeps the untrimmed content, while the loader and the img src use
                        // the trimmed name.
                        themePicture.TOSrc = tagsAndContents[i + 1];
                        MbeApp.multimediaDataLoader.ImagesFileNamesList.Add(tagsAndContents[i + 1].Trim());

                        continue;
                    }
                    if (tagsAndContents[i] == "TOP")
                    {
                        MbeApp.appHtmlParser.ContainsImage = true;

                        var imageDataLoader = new MultimediaDataLoader();

                        imageDataLoader.CreateAndLoadMultimediaFile(tagsAndContents[i + 1].Trim(), "TOP", keyword.KeywordBook.FileName);

                        var toData = new StringBuilder();

                        toData.Append("<" + tagsAndContents[i] + ">");
                        // Unlike TO, TOP keeps its content text plus a space rather than an img,
                        // yet its name is still loaded and recorded as an image.
                        toData.Append(tagsAndContents[i + 1] + " ");
                        toData.Append("</" + tagsAndContents[i] + ">");

                        themePicture.TOPSrc = tagsAndContents[i + 1];

                        themePicture.TOP = toData.ToString();

                        MbeApp.multimediaDataLoader.ImagesFileNamesList.Add(tagsAndContents[i + 1].Trim());

                        continue;
                    }
                    if (tagsAndContents[i] == "A")
                    {
                        // The first A tag of the entry clears the shared audio list and adds the
                        // single audio icon to the media block. Every A tag, the first included,
                        // then adds its trimmed file name. An entry with no A tag leaves the list
                        // as an earlier call left it.
                        if (firstAudioInEntry == true)
                        {
                            MbeApp.multimediaDataLoader.AudiosFileNamesList.Clear();

                            var audioXmlData = new StringBuilder();

                            audioXmlData.Append("<" + tagsAndContents[i] + ">");
                            audioXmlData.Append("<img id=\"audios\" style=\"vertical-align:middle;\" " + "src=\"file:///" + fullPathName +
                                "/ViewerData/audio.png\" height=\"24\" alt=\"" + DynamicTexts.htmlVideosImage + "\"/>");
                            audioXmlData.Append("</" + tagsAndContents[i] + ">");

                            mediaBlockList.Add(audioXmlData.ToString());
                            firstAudioInEntry = false;
                        }

                        MbeApp.multimediaDataLoader.AudiosFileNamesList.Add(tagsAndContents[i + 1].Trim());

                        continue;
                    }
                    if (tagsAndContents[i] == "C")
                    {
                        // Videos follow the same scheme as A: the first C clears the shared video
                        // list and adds one video icon, and each C adds its file name.
                        if (firstVideoInEntry == true)
                        {
                            MbeApp.multimediaDataLoader.VideosFileNamesList.Clear();

                            var videoXmlData = new StringBuilder();

                            videoXmlData.Append("<" + tagsAndContents[i] + ">");
                            videoXmlData.Append("<img id=\"videos\" style=\"vertical-align:middle;\" " + "src=\"file:///" + fullPathName +
                                "/ViewerData/video.png\" height=\"24\" alt=\"" + DynamicTexts.htmlVideosImage + "\"/>");
                            videoXmlData.Append("</" + tagsAndContents[i] + ">");

                            mediaBlockList.Add(videoXmlData.ToString());
                            firstVideoInEntry = false;
                        }

                        MbeApp.multimediaDataLoader.VideosFileNamesList.Add(tagsAndContents[i + 1].Trim());

                        continue;
                    }
                    if (tagsAndContents[i] == "GN")
                    {
                        // GN, GT, GK and GTK are handled alike apart from the tag name. The
                        // content goes through PackSearchableWords without entity replacement, is
                        // stored in the grammar list, and opens the grammar section.
                        inGBlock = true;
                        var grammarXmlData = new StringBuilder();

                        grammarXmlData.Append("<" + tagsAndContents[i] + ">");
                        grammarXmlData.Append(DataFormater.PackSearchableWords(tagsAndContents[i + 1])); //kvuli mozne chybe v <SI>X</SI> (napr. ch.<SI>atra</SI> im.)
                        grammarXmlData.Append("</" + tagsAndContents[i] + ">");

                        // This applies when the piece begins with a comma, dot or semicolon. The
                        // last stored grammar item then has "</SEARCHED> </" turned into
                        // "</SEARCHED></", dropping the space before its closing tag so the
                        // punctuation follows directly. RemoveAt and Add together replace that
                        // last item in place.
                        if (tagsAndContents[i + 1].StartsWith(",") || tagsAndContents[i + 1].StartsWith(".") || tagsAndContents[i + 1].StartsWith(";"))
                        {
                            if (grammarBlockList.Count > 0)
                            {
                                string s = grammarBlockList[grammarBlockList.Count - 1].ToString().Replace("</SEARCHED> </", "</SEARCHED></");
                                grammarBlockList.RemoveAt(grammarBlockList.Count - 1);
                                grammarBlockList.Add(s);
                            }
                        }

                        grammarBlockList.Add(grammarXmlData.ToString());
                        continue;
                    }
                    // Same handling as GN, with GT as the element name.
                    if (tagsAndContents[i] == "GT")
                    {
                        inGBlock = true;
                        var grammarXmlData = new StringBuilder();

                        grammarXmlData.Append("<" + tagsAndContents[i] + ">");
                        grammarXmlData.Append(DataFormater.PackSearchableWords(tagsAndContents[i + 1])); //kvuli mozne chybe v <SI>X</SI> (napr. ch.<SI>atra</SI> im.)
                        grammarXmlData.Append("</" + tagsAndContents[i] + ">");

                        if (tagsAndContents[i + 1].StartsWith(",") || tagsAndContents[i + 1].StartsWith(".") || tagsAndContents[i + 1].StartsWith(";"))
                        {
                            if (grammarBlockList.Count > 0)
                            {
                                string s = grammarBlockList[grammarBlockList.Count - 1].ToString().Replace("</SEARCHED> </", "</SEARCHED></");
                                grammarBlockList.RemoveAt(grammarBlockList.Count - 1);
                                grammarBlockList.Add(s);
                            }
                        }

                        grammarBlockList.Add(grammarXmlData.ToString());
                        continue;
                    }
                    if (tagsAndContents[i] == "GK")
                    {
                        inGBlock = true;
                        var grammarXmlData = new StringBuilder();

                        grammarXmlData.Append("<" + tagsAndContents[i] + ">");
                        grammarXmlData.Append(DataFormater.PackSearchableWords(tagsAndContents[i + 1])); //kvuli mozne chybe v <SI>X</SI> (napr. ch.<SI>atra</SI> im.)
                        grammarXmlData.Append("</" + tagsAndContents[i] + ">");

                        if (tagsAndContents[i + 1].StartsWith(",") || tagsAndContents[i + 1].StartsWith(".") || tagsAndContents[i + 1].StartsWith(";"))
                        {
                            if (grammarBlockList.Count > 0)
                            {
                                string s = grammarBlockList[grammarBlockList.Count - 1].ToString().Replace("</SEARCHED> </", "</SEARCHED></");
                                grammarBlockList.RemoveAt(grammarBlockList.Count - 1);
                                grammarBlockList.Add(s);
                            }
                        }

                        grammarBlockList.Add(grammarXmlData.ToString());
                        continue;
                    }
                    if (tagsAndContents[i] == "GTK")
                    {
                        inGBlock = true;
                        var grammarXmlData = new StringBuilder();

                        grammarXmlData.Append("<" + tagsAndContents[i] + ">");
                        grammarXmlData.Append(DataFormater.PackSearchableWords(tagsAndContents[i + 1])); //kvuli mozne chybe v <SI>X</SI> (napr. ch.<SI>atra</SI> im.)
                        grammarXmlData.Append("</" + tagsAndContents[i] + ">");

                        if (tagsAndContents[i + 1].StartsWith(",") || tagsAndContents[i + 1].StartsWith(".") || tagsAndContents[i + 1].StartsWith(";"))
                        {
                            if (grammarBlockList.Count > 0)
                            {
                                string s = grammarBlockList[grammarBlockList.Count - 1].ToString().Replace("</SEARCHED> </", "</SEARCHED></");
                                grammarBlockList.RemoveAt(grammarBlockList.Count - 1);
                                grammarBlockList.Add(s);
                            }
                        }

                        grammarBlockList.Add(grammarXmlData.ToString());
                        continue;
                    }
                    // AP and AT items share one list in tag order, so antonyms and their
                    // translations stay interleaved as they occur in the entry.
                    if (tagsAndContents[i] == "AP")
                    {
                        var antonymsXmlData = new StringBuilder();

                        antonymsXmlData.Append("<" + tagsAndContents[i] + ">");
                        antonymsXmlData.Append(DataFormater.PackSearchableWords(tagsAndContents[i + 1])); //kvuli mozne chybe v <SI>X</SI> (napr. ch.<SI>atra</SI> im.)
                        antonymsXmlData.Append("</" + tagsAndContents[i] + ">");

                        antonymsBlockList.Add(antonymsXmlData.ToString());
                        continue;
                    }
                    if (tagsAndContents[i] == "AT")
                    {
                        var antonymTranslationsXmlData = new StringBuilder();

                        antonymTranslationsXmlData.Append("<" + tagsAndContents[i] + ">");
                        antonymTranslationsXmlData.Append(DataFormater.PackSearchableWords(tagsAndContents[i + 1])); //kvuli mozne chybe v <SI>X</SI> (napr. ch.<SI>atra</SI> im.)
                        antonymTranslationsXmlData.Append("</" + tagsAndContents[i] + ">");

                        antonymsBlockList.Add(antonymTranslationsXmlData.ToString());
                        continue;
                    }
                    // TN content is wrapped without escaping and kept for the theme block. TV just
                    // below keeps its bare content as the text of the TV element.
                    if (tagsAndContents[i] == "TN")
                    {
                        var themeNameXmlData = new StringBuilder();

                        themeNameXmlData.Append("<" + tagsAndContents[i] + ">");
                        themeNameXmlData.Append(tagsAndContents[i + 1]);
                        themeNameXmlData.Append("</" + tagsAndContents[i] + ">");

                        themePicture.TN = themeNameXmlData.ToString();

                        continue;
                    }
                    if (tagsAndContents[i] == "TV")
                    {
                        themePicture.TV = tagsAndContents[i + 1];

                        continue;
                    }
                    // Inside a grammar section the break becomes its own grammar list item, placed
                    // between grammar pieces.
                    if (tagsAndContents[i] == "BR")
                    {
                        if (inGBlock == true)
                            grammarBlockList.Add("<BR></BR>");
                        else
                            data.Append("<BR></BR>");

                        continue;
                    }

                    #endregion
                }

                else
                {
                    // The check compares the text with entities replaced, as it was added, so text
                    // that gains entities is caught as a duplicate too.
                    if (tagsAndContents[i] == "P" && translationsBlockList.IndexOf("<P-BLOCK>" + DataFormater.ReplaceWithEntities(tagsAndContents[i + 1].Trim(MbeSettings.GetMarkedTrimChars())) + "</P-BLOCK>") == -1) //overeni, ze neni duplicitni preklad
                    {
                        // The tag does not continue here but falls through to the generic output
                        // below. A translation therefore appears in the main text every time and
                        // in the translations block only once.
                        translationsBlockList.Add("<P-BLOCK>" + DataFormater.ReplaceWithEntities(tagsAndContents[i + 1].Trim(MbeSettings.GetMarkedTrimChars())) + "</P-BLOCK>");
                    }
                    // Phrases follow the same scheme, trimmed with MbeSettings.GetTrimChars
                    // instead of the marked trim chars.
                    if (tagsAndContents[i] == "F" && phrasesBlockList.IndexOf("<F-BLOCK>" + DataFormater.ReplaceWithEntities(tagsAndContents[i + 1].Trim(MbeSettings.GetTrimChars())) + "</F-BLOCK>") == -1) //overeni, ze neni duplicitni pomnozena fraze
                    {
                        phrasesBlockList.Add("<F-BLOCK>" + DataFormater.ReplaceWithEntities(tagsAndContents[i + 1].Trim(MbeSettings.GetTrimChars())) + "</F-BLOCK>");
                    }
                    // IsTextToMark expands a tilde with
                    // MbeApp.appSearcher.DisplayedKeywordPrimary, which this entry's H tag sets
                    // further down. For tags before that H, it still holds the value from an
                    // earlier call.
                    if (IsTextToMark(tagsAndContents[i], tagsAndContents[i + 1], markedTextTag, markedText, MbeApp.appSearcher.DisplayedKeywordPrimary))
                    {
                        if ((tagsAndContents[i + 1].Length > 0 && tagsAndContents[i + 1][0] == '~'))
                        {
                            data.Append("<BR/>");
                        }
                        // A leading tab becomes a break plus a TAB element and is cut off the
                        // content in the array itself. The H handling below sees the shortened
                        // text, so "\tdog" becomes "dog".
                        if ((tagsAndContents[i + 1].Length > 0 && tagsAndContents[i + 1][0] == '\t'))
                        {
                            data.Append("<BR/><TAB/>");
                            tagsAndContents[i + 1] = tagsAndContents[i + 1].Substring(1, tagsAndContents[i + 1].Length - 1); //tabulator je vne tagu jinak k sobe v jednom odstavci nedat !!!
                        }

                        // The element is nested inside its -MARKED twin, as in
                        // <P-MARKED><P>text</P></P-MARKED>. The content gets entities first and
                        // then PackSearchableWords.
                        data.Append("<" + tagsAndContents[i] + "-MARKED>" + "<" + tagsAndContents[i] + ">");

                        data.Append(DataFormater.PackSearchableWords(DataFormater.ReplaceWithEntities(tagsAndContents[i + 1]))); //kvuli mozne chybe v <SI>X</SI> (napr. ch.<SI>atra</SI> im.)

                        data.Append("</" + tagsAndContents[i] + "></" + tagsAndContents[i] + "-MARKED>");
                    }
                    else
                    {
                        // Unmarked elements follow the same tilde and tab rules, without the
                        // -MARKED wrapper.
                        if ((tagsAndContents[i + 1].Length > 0 && tagsAndContents[i + 1][0] == '~'))
                        {
                            data.Append("<BR/>");
                        }
                        if ((tagsAndContents[i + 1].Length > 0 && tagsAndContents[i + 1][0] == '\t'))
                        {
                            data.Append("<BR/><TAB/>");
                            tagsAndContents[i + 1] = tagsAndContents[i + 1].Substring(1, tagsAndContents[i + 1].Length - 1); //tabulator je vne tagu jinak k sobe v jednom odstavci nedat !!!
                        }

                        data.Append("<" + tagsAndContents[i] + ">");

                        data.Append(DataFormater.PackSearchableWords(DataFormater.ReplaceWithEntities(tagsAndContents[i + 1]))); //kvuli mozne chybe v <SI>X</SI> (napr. ch.<SI>atra</SI> im.)

                        data.Append("</" + tagsAndContents[i] + ">");
                    }

                    #region original form of keyword

                    // Besides its generic element above, the H tag sets the displayed keyword used
                    // for tildes and marking. HI numbers and DP and KP tags are removed, so
                    // dog<HI>2</HI> becomes dog.
                    if (tagsAndContents[i] == "H")
                    {
                        MbeApp.appSearcher.DisplayedKeywordPrimary = Regex.Replace(tagsAndContents[i + 1], "(<HI>[0-9]+</HI>)", "");
                        MbeApp.appSearcher.DisplayedKeywordPrimary = Regex.Replace(MbeApp.appSearcher.DisplayedKeywordPrimary, "(<DP>)|(</DP>)|(<KP>)|(</KP>)", "");

                        // The left block opens only here but closes after the loop
                        // unconditionally, so the XML is well formed only with exactly one H tag.
                        // Elements before it, including the H element itself, stay outside the
                        // block.
                        data.Append("<LEFT-BLOCK>");

                        data.Append("<H2>");
                        // The heading repeats the headword with entities and PackSearchableWords
                        // applied and its HI numbers removed.
                        data.Append(Regex.Replace(DataFormater.PackSearchableWords
                            (DataFormater.ReplaceWithEntities(tagsAndContents[i + 1])), "(<HI>[0-9]+</HI>)", "")); //kvuli mozne chybe v <SI>X</SI> (napr. ch.<SI>atra</SI> im.)

                        data.Append("</H2>");
                    }

                    #endregion
                }

            }

            data.Append("</LEFT-BLOCK>");

            if (keyword.KeywordBook.DisplayBlocks)
            {
                MbeApp.xslStylesheet.ExplorerLeftBlockWidth = 68;

                // The right block needs the user setting and at least one media, translation or
                // phrase item. Each part is then gated by its own setting, and an empty list adds
                // an empty string, so the block can end up empty.
                if (MbeApp.settings.DisplayRightBlock && (mediaBlockList.Count > 0 || translationsBlockList.Count > 0 || phrasesBlockList.Count > 0))
                {
                    data.Append("<RIGHT-BLOCK>");

                    if (MbeApp.settings.DisplayMediaBlock)
                        data.Append(MediaToBlock(mediaBlockList));
                    if (MbeApp.settings.DisplayTranslationsBlock)
                        data.Append(TranslationsToBlock(translationsBlockList));
                    if (MbeApp.settings.DisplayPhrasesBlock)
                        data.Append(PhrasesToBlock(phrasesBlockList));

                    data.Append("</RIGHT-BLOCK>");
                }
            }
            else
                MbeApp.xslStylesheet.ExplorerLeftBlockWidth = 100;

            // The bottom block is written whenever grammar, theme or antonym data exists, even if
            // the settings then hide every section inside it.
            if (grammarBlockList.Count > 0 || !themePicture.IsEmpty() || antonymsBlockList.Count > 0)
            {
                data.Append("<BOTTOM-BLOCK>");

                if (MbeApp.settings.DisplayGrammarBlock && grammarBlockList.Count > 0)
                {
                    data.Append("<GRAMMAR-BLOCK>");
                    foreach (string grammarBlockItem in grammarBlockList)
                    {
                        data.Append(grammarBlockItem);
                    }
                    data.Append("</GRAMMAR-BLOCK>");
                }

                if (MbeApp.settings.DisplayThemeBlock && !themePicture.IsEmpty())
                {
                    data.Append("<THEME-BLOCK>");

                    // The TV element's src comes from the TOP name when TOP is set, otherwise from
                    // the TO name. With neither set, the null concatenates as empty and src is
                    // just MbeSettings.TemporaryDir.
                    if (themePicture.TV != null)
                    {
                        if (themePicture.TOP != null)
                            data.Append("<TV src=\"" + MbeSettings.TemporaryDir + themePicture.TOPSrc +
                               "\">");
                        else
                            data.Append("<TV src=\"" + MbeSettings.TemporaryDir + themePicture.TOSrc +
                               "\">");
                        data.Append(themePicture.TV);
                        data.Append(" </TV>");
                    }

                    // The TO img follows the TV caption and comes before the TOP element.
                    if (themePicture.TO != null)
                        data.Append(themePicture.TO);
                    if (themePicture.TOP != null)
                        data.Append(themePicture.TOP);

                    data.Append("</THEME-BLOCK>");
                }

                if (MbeApp.settings.DisplayAntonymsBlock && antonymsBlockList.Count > 0)
                {
                    data.Append("<ANTONYMS-BLOCK>");
                    foreach (string antonymsBlockItem in antonymsBlockList)
                    {
                        data.Append(antonymsBlockItem);
                    }
                    data.Append("</ANTONYMS-BLOCK>");
                }

                data.Append("</BOTTOM-BLOCK>");
            }

            data.Append("</DataToDisplay>");

            return DataToHtml(data.ToString(), keyword.KeywordBook.GetStyleSheetFileName()); // uprava stylu stranky
        }

        /// <summary>
        /// Builds a minimal document for a user keyword: the escaped index as H outside the left
        /// block, and the translation as one paragraph inside it. Unlike DataToXml, it touches no
        /// shared MbeApp state.
        /// </summary>
        internal static string UserDataToXml(UserKeyword keyword)
        {
            StringBuilder data = new StringBuilder();

            // Unlike DataToXml, the declaration here names windows-1250 and the root carries no
            // xml:space attribute.
            data.Append("<?xml version=\"1.0\" encoding=\"windows-1250\"?><DataToDisplay>");

            data.Append("<H>" + System.Security.SecurityElement.Escape(keyword.Index) + "</H>");

            data.Append("<LEFT-BLOCK>");

            // The user's text is escaped for XML, then its line breaks become BR elements.
            data.Append("<P>" + System.Security.SecurityElement.Escape(keyword.Translation).Replace("\r\n", "<BR/>") + "</P>");

            data.Append("</LEFT-BLOCK>");

            data.Append("</DataToDisplay>");

            return DataToHtml(data.ToString(), keyword.KeywordBook.GetStyleSheetFileName()); // uprava stylu stranky
        }
        #endregion

        #region private methods

        /// <summary>
        /// Looks for fileName under MbeSettings.SettingsDir first, then under the relative Settings
        /// directory. The second is tried when the first file is missing or its transform yields
        /// null or an empty string.
        /// </summary>
        private static string DataToHtml(string xmlData, string fileName)
        {

            var stylesheetFile = new FileInfo(MbeSettings.SettingsDir + fileName);
            string content = null;

            if (stylesheetFile.Exists)
            {
                content = DataFormater.ConvertToHtml(xmlData, MbeSettings.SettingsDir + fileName);
            }
            if (!stylesheetFile.Exists || String.IsNullOrEmpty(content))
            {
                stylesheetFile = new FileInfo("Settings" + Path.DirectorySeparatorChar + fileName);

                if (stylesheetFile.Exists)
                {
                    content = DataFormater.ConvertToHtml(xmlData, "Settings" + Path.DirectorySeparatorChar + fileName);
                }
            }

            // When neither stylesheet file exists, content is still null here and the Replace
            // calls in ReplaceMultimediaTags throw NullReferenceException.
            content = ReplaceMultimediaTags(content);

            return content;
        }

        /// <summary>
        /// Holds one entry's theme pieces. TO, TOP and TN hold finished element markup, TV holds
        /// bare text, and TOSrc and TOPSrc hold the raw file names.
        /// </summary>
        private class ThemePicture
        {
            private string tn;

            public string TN
            {
                get { return tn; }
                set { tn = value; }
            }

            private string tv;

            public string TV
            {
                get { return tv; }
                set { tv = value; }
            }

            private string to;

            public string TO
            {
                get { return to; }
                set { to = value; }
            }

            private string toSrc;

            public string TOSrc
            {
                get { return toSrc; }
                set { toSrc = value; }
            }

            private string top;

            public string TOP
            {
                get { return top; }
                set { top = value; }
            }

            private string topSrc;

            public string TOPSrc
            {
                get { return topSrc; }
                set { topSrc = value; }
            }

            /// <summary>
            /// The Src fields are not checked, since DataToXml sets them only together with TO or
            /// TOP.
            /// </summary>
            public bool IsEmpty()
            {
                if (tn == null && tv == null && to == null && top == null)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Returns an empty string for an empty list; otherwise it wraps the items, in order, under
        /// a localized title from DynamicTexts. TranslationsToBlock and PhrasesToBlock follow the
        /// same pattern.
        /// </summary>
        private static string MediaToBlock(ArrayList mediaList)
        {
            StringBuilder mediaBlock = new StringBuilder();

            if (mediaList.Count > 0)
            {
                mediaBlock.Append("<MEDIA-BLOCK>");
                mediaBlock.Append("<MEDIA-TITLE>" + DynamicTexts.htmlMediaBlock + "</MEDIA-TITLE>");

                foreach (string mediaListItem in mediaList)
                {
                    mediaBlock.Append(mediaListItem);
                }

                mediaBlock.Append("</MEDIA-BLOCK>");
            }

            return mediaBlock.ToString();
        }

        private static string TranslationsToBlock(ArrayList translationsList)
        {
            StringBuilder translationsBlock = new StringBuilder();

            if (translationsList.Count > 0)
            {
                translationsBlock.Append("<TRANSLATIONS-BLOCK>");
                translationsBlock.Append("<TRANSLATIONS-TITLE>" + DynamicTexts.htmlTranslationsBlock + "</TRANSLATIONS-TITLE>");

                foreach (string translationsListItem in translationsList)
                {
                    translationsBlock.Append(translationsListItem);
                }

                translationsBlock.Append("</TRANSLATIONS-BLOCK>");
            }

            return translationsBlock.ToString();
        }

        private static string PhrasesToBlock(ArrayList phrasesList)
        {
            StringBuilder phrasesBlock = new StringBuilder();

            if (phrasesList.Count > 0)
            {
                phrasesBlock.Append("<PHRASES-BLOCK>");
                phrasesBlock.Append("<PHRASES-TITLE>" + DynamicTexts.htmlPhrasesBlock + "</PHRASES-TITLE>");

                foreach (string phrasesListItem in phrasesList)
                {
                    // Each phrase has its tildes replaced by the displayed keyword. The items
                    // start with <F-BLOCK>, so ReplaceTilda's leading "~, " rule never applies to
                    // them.
                    phrasesBlock.Append(ReplaceTilda(phrasesListItem, MbeApp.appSearcher.DisplayedKeywordPrimary));
                }

                phrasesBlock.Append("</PHRASES-BLOCK>");
            }

            return phrasesBlock.ToString();
        }

        /// <summary>
        /// Returns true only when matchTag equals markedTextTag and the cleaned content equals the
        /// cleaned markedText, either directly or after tilde expansion.
        /// </summary>
        private static bool IsTextToMark(string matchTag, string match, string markedTextTag, string markedText,
                                                                                    string keyword)
        {
            if (matchTag.Equals(markedTextTag))
            {
                // Before comparing, the content loses marked trim chars at both ends, DP and KP
                // tags, and tabs. The pattern loses every parenthesized single character, so "run
                // (v)" becomes "run".
                string text = match.Trim(MbeSettings.GetMarkedTrimChars()); //trim chars (mezery a tabulatory, ktere nemaji vliv na marked text)
                text = Regex.Replace(text, "(<DP>)|(</DP>)|(<KP>)|(</KP>)|(\t)", "").Trim(); //unmark marked keyword and/or tabulator - formating -> DON'T MODIFY
                string pattern = Regex.Replace(markedText, @"(\(.{1}\))", "").Trim();

                if (text.Equals(pattern))
                {
                    return true;
                }
                else
                {
                    text = ReplaceTilda(text, keyword);

                    // This is the second try, with tildes expanded: content "~ away" and keyword
                    // "run" give "run away". String.Compare is culture-sensitive, unlike the
                    // ordinal Equals above.
                    if (String.Compare(text, pattern) == 0)
                        return true;
                    else
                        return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Removes the wrappers placed around image, audio and video markup, leaving the img
        /// elements. Matching is on exact text, so every uppercase &lt;I&gt;, &lt;A&gt; or
        /// &lt;C&gt; in the HTML is removed, while lowercase forms stay.
        /// </summary>
        private static string ReplaceMultimediaTags(string htmlData)
        {
            htmlData = htmlData.Replace("<I>", "");
            htmlData = htmlData.Replace("</I>", "");
            htmlData = htmlData.Replace("<A>", "");
            htmlData = htmlData.Replace("</A>", "");
            htmlData = htmlData.Replace("<C>", "");
            htmlData = htmlData.Replace("</C>", "");
            return htmlData;
        }

        /// <summary>
        /// Replaces every tilde with the first |-separated part of keyword. A text longer than
        /// three characters that starts with "~, " has that prefix moved to the end first, so "~,
        /// to go" with "run|ran" gives "to go run".
        /// </summary>
        private static string ReplaceTilda(string text, string keyword)
        {
            string[] tokens = keyword.Split('|');

            string keywordReal = keyword;
            // Split always returns at least one element, so keywordReal is tokens[0], and a
            // keyword without | stays whole.
            if (tokens.Length > 0)
                keywordReal = tokens[0];

            if (text.Length > 3 && text.Substring(0, 3) == "~, ")
            {
                text = text.Substring(3, text.Length - 3) + " ~";
            }

            text = text.Replace("~", keywordReal);
            return text;
        }
        #endregion
    }
}
