/*
 * Wraps a caption and up/down buttons, passing each button click on to subscribers through public
 * UpClicked and DownClicked delegates; the control keeps no value itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CommonControl
{
	/// <summary>
	/// NumericUpDown.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class NumericUpDown : UserControl
	{
		public EventHandler UpClicked;
		public EventHandler DownClicked;

		public NumericUpDown()
		{
			InitializeComponent();
		}

		public string Caption
		{
			// Write-only; it goes straight to the caption text block.
			set => _tbCaption.Text = value;
		}

		public int CaptionWidth
		{
			set => _tbCaption.Width = value;
		}

		private void btnUp_Click(object sender, RoutedEventArgs e)
		{
			// Passes on the button's own sender and event args, not this control.
			UpClicked?.Invoke(sender, e);
		}

		private void btnDown_Click(object sender, RoutedEventArgs e)
		{
			DownClicked?.Invoke(sender, e);
		}

	}
}
