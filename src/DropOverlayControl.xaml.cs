/*
 * A user control that carries one bool flag, IsTabTargetOver, with change notification, so that
 * bindings in its markup can react when drag code sets the flag.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace CommonControl
{
    /// <summary>
    /// 仅用于smootPage中的tabctrol显示
    /// </summary>
    public partial class DropOverlayControl : UserControl, INotifyPropertyChanged
    {
        private bool _isTabTargetOver;
        public bool IsTabTargetOver
        {
            get => _isTabTargetOver;
            set
            {
                // PropertyChanged is raised only on a real change, so setting the same value again
                // notifies nobody.
                if (_isTabTargetOver != value)
                {
                    _isTabTargetOver = value;
                    RaisePropertyChange("IsTabTargetOver");
                }
            }
        }

        public DropOverlayControl()
        {
            InitializeComponent();
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        private void RaisePropertyChange(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
