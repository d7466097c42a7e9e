/*
 * Shows a message box with an empty caption, owned by the given window when one is passed, else
 * unowned.
 */
using System.Windows;

namespace Common
{
    public static class MyMessageBox
    {
        public static MessageBoxResult Show(string message, MessageBoxButton button, Window? owner)
        {
            return (owner == null)
                ? MessageBox.Show(message, string.Empty, button)
                : MessageBox.Show(owner, message, string.Empty, button);
        }
    }
}
