/*
 * Keeps one shared record of open drag windows and decides whether a dragged window is dropped
 * onto the tab strip of TargetTabControl. Callers first set TargetTabControl and, optionally,
 * DropOverlay, then Register each window. While the window moves they call DragMove, which shows
 * or hides the overlay. When the drag ends they call DragEnd, which turns the window's content
 * into a new tab and closes the window. HitTabHeader reads the cursor position that both calls act
 * on.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CommonControl
{
    /// <summary>
    /// 把tab标题帖到指定tabcontrol的控制
    /// 拖动时显示半透明窗口
    /// </summary>
    public class DragWindowManager
    {
        private static readonly DragWindowManager _instance = new DragWindowManager();
        public static DragWindowManager Instance { get => _instance; }

        public TabControl TargetTabControl { get; set; }
        public DropOverlayControl DropOverlay { get; set; }

        /// <summary>
        /// Holds the registered windows. An entry leaves this list when its window closes or is
        /// merged into a tab.
        /// </summary>
        private List<IDragWindow> _allWindows;

        private DragWindowManager()
        {
            _allWindows = new List<IDragWindow>();
        }

        /// <summary>
        /// Adds win to the list once and hooks its Closed event. win must be a Window, because the
        /// cast is used without a check.
        /// </summary>
        public void Register(IDragWindow win)
        {
            if(_allWindows.Contains(win)==false)
            {
                _allWindows.Add(win);
                (win as Window).Closed += DragWindowManager_Closed;
            }
        }

        private void DragWindowManager_Closed(object? sender, EventArgs e)
        {
            var win = sender as IDragWindow;
            // The Contains check matters because DragEnd removes the window itself before closing
            // it, so this handler then finds nothing to remove.
            if(win!=null&&_allWindows.Contains(win))
            {
                _allWindows.Remove(win);
            }
        }

        private const int _tabHeaderHeight = 30;
        /// <summary>
        /// 鼠标是否位于tab标题
        /// 把窗口的对象当参数是方便将来扩展
        /// </summary>
        /// <returns></returns>
        private bool HitTabHeader(IDragWindow dragWin)
        {
            Win32Helper.Win32Point pt = new Win32Helper.Win32Point();
            if (Win32Helper.GetCursorPos(ref pt) == false)
            {
                return false;
            }

            Point mousePoint = new Point(pt.X, pt.Y);
            // Converts the cursor's screen position into TargetTabControl coordinates, so
            // TargetTabControl must be set before any drag call.
            Point rectTopLeft = TargetTabControl.PointFromScreen(mousePoint);
            
            double width = TargetTabControl.ActualWidth;

            // The hit area is a strip 30 units high across the control's full width, with edges
            // excluded. For example (10,15) is a hit, while (10,30) and (0,15) are not.
            if(rectTopLeft.X>0 && rectTopLeft.X<width && rectTopLeft.Y>0 && rectTopLeft.Y < _tabHeaderHeight)
            {
                return true;
            }

            return false;
        }

        public void DragMove(IDragWindow dragWin)
        {
            if(dragWin == null)
            {
                return;
            }

            // This runs on every move, so the overlay and the window's enter or leave callback
            // follow the cursor continuously.
            if(HitTabHeader(dragWin))
            {
                DropOverlayVisibility(Visibility.Visible);
                
                dragWin.OnDragEnter();
            }
            else
            {
                DropOverlayVisibility(Visibility.Hidden);

                dragWin.OnDrageLeave();
            }
        }

        private void DropOverlayVisibility(Visibility visibility)
        {
            if(DropOverlay == null)
            {
                return;
            }

            // IsTabTargetOver is true only while the overlay is shown.
            DropOverlay.IsTabTargetOver = visibility == Visibility.Visible;

            DropOverlay.Visibility = visibility;
        }

        public void DragEnd(IDragWindow dragWin)
        {
            if(dragWin == null)
            {
                return;
            }

            // When the drop misses the strip, nothing happens here and the overlay keeps the state
            // the last DragMove gave it.
            if(HitTabHeader(dragWin))
            {
                DropOverlayVisibility(Visibility.Hidden);

                var items = TargetTabControl.Items;

                for (int i = 0; i < items.Count; i++)
                {
                    TabItem item = items[i] as TabItem;
                    // A tab whose header text equals the window title blocks the merge, and the
                    // window stays open.
                    if (item != null && item.Header.ToString() == (dragWin as Window).Title)
                    {
                        return;
                    }
                }

                // Content is taken before Close, then the tab is added through the ITabControl
                // cast, so TargetTabControl must implement it.
                var content = dragWin.GetConent();
                (TargetTabControl as ITabControl).AddTabItem((dragWin as Window).Title, content);
                _allWindows.Remove(dragWin);
                (dragWin as Window).Close();
            }
        }
    }
}
