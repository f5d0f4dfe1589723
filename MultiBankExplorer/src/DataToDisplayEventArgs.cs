/*
 * Event data carrying one SearchedIndexes value, set by the constructor and then read-only through
 * the SearchedIndexes property.
 */
using System;

namespace MultiBankExplorer
{
    class DataToDisplayEventArgs : EventArgs
    {
        MultiBankExplorer.Logic.SearchedIndexes searchedIndexes;

        internal MultiBankExplorer.Logic.SearchedIndexes SearchedIndexes
        {
            get { return searchedIndexes; }
        }

        internal DataToDisplayEventArgs(MultiBankExplorer.Logic.SearchedIndexes searchedIndexes)
        {
            this.searchedIndexes = searchedIndexes;
        }
    }
}
