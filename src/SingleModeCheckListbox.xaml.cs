/*
 * Wraps a CheckListBox with a check box that switches the list into single-selection mode, and
 * lets code force that mode on.
 */
using System.Windows;
using System.Windows.Controls;

namespace CommonControl
{
	/// <summary>
	/// ModeCheckListBox.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class SingleModeCheckListBox : UserControl
	{
		bool _singleOnly = false;

		public SingleModeCheckListBox()
		{
			InitializeComponent();
		}

		public CheckListBox ListBox => _listBox;
		public CheckBox SingleOnlyCheckBox => _checkBox;

		/// <summary>
		/// When set to true, the check box is shown checked and disabled, so the user can't leave
		/// single mode; setting it to false enables the check box again.
		/// </summary>
		public bool IsSingleOnly
		{
			get => _singleOnly;
			set
			{
				_singleOnly = value;
				_checkBox.IsChecked = value;
				_checkBox.IsEnabled = !value;
				_listBox.IsSingleSelectionMode = value;
			}
		}

		public int SelectedIndex
		{
			get => _listBox.SelectedIndex;
			set => _listBox.SelectedIndex = value;
		}

		private void CheckBoxSingleOnly_Click(object sender, RoutedEventArgs e)
		{
			// Changes only the list's mode, not _singleOnly; a null IsChecked counts as off.
			_listBox.IsSingleSelectionMode = _checkBox.IsChecked == true;
		}
	}
}
