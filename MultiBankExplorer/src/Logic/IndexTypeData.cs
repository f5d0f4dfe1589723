namespace MultiBankExplorer.Logic
{
    /// <summary>
    /// One row of a book's index table: the index type and its blocks.
    /// </summary>
    class IndexTypeData
    {
        internal string indexType;
        internal int indexCurrentBlock;
        internal int indexBlocksCount;
    }
}
