namespace InteractiveAnimationViewer
{
    /// <summary>
    /// The viewer's name for the dictionary program's MessageSend (its source is compiled in by link).
    /// </summary>
    class UnmanagedMethods : MultiBankExplorer.MessageSend
    {
    }
}
