/*
 * Event data holding one UserKeyword, set by the constructor and read through the
 * VisualizedKeyword property.
 */
using System;
using MultiBankExplorer.Data;

namespace MultiBankExplorer
{
    class UserDataToVisualizeEventArgs : EventArgs
    {
        UserKeyword visualizedKeyword;

        internal UserKeyword VisualizedKeyword
        {
            get { return visualizedKeyword; }
        }

        internal UserDataToVisualizeEventArgs(UserKeyword keyword)
        {
            this.visualizedKeyword = keyword;
        }
    }
}
