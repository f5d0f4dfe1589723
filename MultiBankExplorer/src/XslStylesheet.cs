namespace MultiBankExplorer
{
    /// <summary>
    /// Layout of the shown entry page: the left block's width in percent (68 beside the side
    /// blocks, 100 when the book shows none).
    /// </summary>
    class XslStylesheet
    {
        internal int ExplorerLeftBlockWidth { get; set; }
    }
}
