using System.Windows.Controls;

namespace CommonControl
{
	/// <summary>
	/// LoadingScreenControl.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class LoadingScreenControl : UserControl
	{
		/// <summary>
		/// Only loads the XAML layout; no behaviour is added here.
		/// </summary>
		public LoadingScreenControl()
		{
			InitializeComponent();
		}
	}
}
