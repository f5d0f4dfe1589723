/*
 * Static helpers that turn stored data into HTML for display. LoadData reads a byte range of a
 * file and passes it through Utility to get text, ConvertToHtml applies an XSLT template file to
 * XML text, and two helpers prepare text for embedding in XML. Both file-reading methods return
 * null when their file is missing. The InputData property only holds a SearchedIndexes value for
 * callers.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;


namespace MultiBankExplorer.Logic
{
    class DataFormater
    {
        /// <summary>
        /// Block size in bytes, 16384. LoadData uses it to work out the block number it passes to
        /// Utility.ByteArrayDecrypt.
        /// </summary>
        private static short blockDataSize = 16 * 1024;

        // Input data
        SearchedIndexes inputData;
        internal SearchedIndexes InputData
        {
            set { inputData = value; }
            get { return inputData; }
        }

        internal DataFormater()
        {

        }

        protected static string LoadData(string filePath, long DataPos, long DataLen)
        {
            // Nactu z dat jen ten blok, ktery mne zajima a ulozim jej jako text.

            FileInfo fileInfo = new FileInfo(filePath);
            // Overim, zda dany soubor existuje
            if (fileInfo.Exists)
            {
                FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                BinaryReader reader = new BinaryReader(stream);

                stream.Seek(DataPos, SeekOrigin.Begin);

                // The block number is DataPos / blockDataSize using integer division; for example,
                // DataPos 40000 gives block 2. DataLen is cast to int, so the range must fit in an
                // int.
                byte[] bufferForData = Utility.ByteArrayDecrypt(reader.ReadBytes((int)DataLen), DataPos / blockDataSize, DataLen);

                string readData = Utility.Utf8ToString(bufferForData);

                stream.Close();

                return readData;
            }
            else
            {
                return null;
            }
        }

        internal static string ConvertToHtml(string xmlData, string templateFile)
        {
            FileInfo fileInfo = new FileInfo(templateFile);
            // Overim, zda dany soubor existuje
            if (fileInfo.Exists)
            {
                try
                {
                    StringReader sr = new StringReader(xmlData);
                    XPathDocument document = new XPathDocument(sr);
                    sr.Close();

                    XslCompiledTransform transform = new XslCompiledTransform();
                    // Both flags are on, so the template may use the document() function and
                    // embedded script blocks. The resolver lets the template load includes and
                    // imports relative to its own file.
                    XsltSettings settings = new XsltSettings(true, true);
                    transform.Load(templateFile, settings, new XmlUrlResolver());

                    StringWriter stringWriter = new StringWriter(CultureInfo.CurrentCulture);
                    XmlTextWriter writer = new XmlTextWriter(stringWriter);

                    XPathNavigator nav = document.CreateNavigator();
                    transform.Transform(nav, null, writer);
                    writer.Close();

                    string temp = stringWriter.ToString();
                    stringWriter.Close();

                    return temp;
                }
                catch (XsltException)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        protected static string ReplaceWithEntities(string text)
        {
            // Ampersands are escaped first. Doing this after the second replacement would turn the
            // inserted &lt; and &gt; into &amp;lt; and &amp;gt;.
            text = text.Replace(@"&", @"&amp;");
            text = text.Replace(@"< >", @"&lt; &gt;");

            return text;
        }

        protected static string PackSearchableWords(string text)
        {
            // Splitting on single spaces leaves empty entries wherever spaces run together, and
            // those entries are skipped. For example, "a  b" becomes "<SEARCHED>a</SEARCHED>
            // <SEARCHED>b</SEARCHED> ". Empty text, or text made only of spaces, returns a single
            // space.
            String[] words = text.Split(' ');
            StringBuilder temp = new StringBuilder();

            for (int i = 0; i < words.Length; i++)
            {
                if (!String.IsNullOrEmpty(words[i]))
                {
                    temp.Append("<SEARCHED>" + words[i] + "</SEARCHED> ");
                }
            }

            string textTemp2 = temp.ToString();

            if (String.IsNullOrEmpty(textTemp2))
            {
                textTemp2 = " ";
            }

            return textTemp2;
        }
    }
}
