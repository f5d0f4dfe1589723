/*
 * Event data bundling a Keyword with a marked-text tag and the marked text. All three are set once
 * by the constructor and are exposed only through read-only properties, so a handler cannot change
 * what the raiser passed.
 */
using System;
using MultiBankExplorer.Data;

namespace MultiBankExplorer
{
    class DataToVisualizeEventArgs : EventArgs
    {
        Keyword visualizedKeyword;
        string markedTextTag;
        string markedText;

        internal Keyword VisualizedKeyword
        {
            get { return visualizedKeyword; }
        }
        internal string MarkedTextTag
        {
            get { return markedTextTag; }
        }
        internal string MarkedText
        {
            get { return markedText; }
        }

        internal DataToVisualizeEventArgs(Keyword keyword, string markedTextTag, string markedText)
        {
            this.visualizedKeyword = keyword;
            this.markedTextTag = markedTextTag;
            this.markedText = markedText;
        }
    }
}
