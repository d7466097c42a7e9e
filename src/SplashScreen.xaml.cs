/*
 * A user control whose Message property reads and writes the text of its text block.
 */
using System.Windows.Controls;

namespace CommonControl
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : UserControl
    {
        public SplashScreen()
        {
            InitializeComponent();
        }

        public string Message
        {
            get => _textblock.Text;
            set => _textblock.Text = value;
        }
    }
}
