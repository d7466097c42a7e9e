namespace CommonControl
{
    /// <summary>
    /// A window that DragWindowManager follows while it is dragged over the target tab control.
    /// </summary>
    public interface IDragWindow
    {
        void OnDragEnter();
        void OnDrageLeave();
        /// <summary>
        /// Takes the window's content out of it.
        /// </summary>
        object? GetConent();
    }
}
