using System;
using System.Windows;
using System.Windows.Input;

namespace Common
{
    /// <summary>
    /// Starts a drag of the source element once the pressed pointer has moved past the system's
    /// minimum drag distance.
    /// </summary>
    public class DragDropHelper
    {
        Point? _startPoint;

        public void OnMouseMove(FrameworkElement source, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                _startPoint = null;
                return;
            }

            var point = e.GetPosition(source);
            if (_startPoint == null)
            {
                _startPoint = point;
                return;
            }

            var delta = point - _startPoint.Value;
            if (Math.Abs(delta.X) < SystemParameters.MinimumHorizontalDragDistance
                && Math.Abs(delta.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            _startPoint = null;
            DragDrop.DoDragDrop(source, source, DragDropEffects.Copy);
        }
    }
}
