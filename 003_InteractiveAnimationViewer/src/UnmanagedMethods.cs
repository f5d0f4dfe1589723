namespace InteractiveAnimationViewer
{
    /// <summary>
    /// The viewer's name for part 002's MessageSend (its source is compiled in by link).
    /// </summary>
    class UnmanagedMethods : MultiBankExplorer.MessageSend
    {
    }
}
