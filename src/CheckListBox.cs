using System.Windows.Controls;

namespace CommonControl
{
    public class CheckListBox : ListBox
    {
        /// <summary>
        /// Single selection when true, else multiple.
        /// </summary>
        public bool IsSingleSelectionMode
        {
            get => SelectionMode == SelectionMode.Single;
            set => SelectionMode = value ? SelectionMode.Single : SelectionMode.Multiple;
        }
    }
}
