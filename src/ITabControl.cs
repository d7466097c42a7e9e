namespace CommonControl
{
    /// <summary>
    /// The tab control that takes docked windows back as tabs; the library's caller implements it.
    /// </summary>
    public interface ITabControl
    {
        void AddTabItem(string header, object content);
    }
}
