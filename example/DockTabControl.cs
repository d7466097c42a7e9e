using CommonControl;
using System.Windows.Controls;

namespace CommonControlExample
{
    /// <summary>
    /// The caller's tab control, into which DragWindowManager and TabWindow dock floating tabs.
    /// </summary>
    public class DockTabControl : TabControl, ITabControl
    {
        public void AddTabItem(string header, object content)
        {
            Items.Add(new TabItem { Header = header, Content = content });
        }
    }
}
