/*
 * A window that hosts a tab's content after it is dragged out of a tab control, and reports its
 * moves to DragWindowManager. Once the native handle exists it registers with the manager and
 * hooks window messages, so moves during a user move-or-resize loop call DragMove and the loop's
 * end calls DragEnd. On close the hosted control is taken out and handed to the manager's target
 * tab control, if that is an ITabControl.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace CommonControl
{
	/// <summary>
	/// TabWindow.xaml の相互作用ロジック
	/// 
	/// DragWindowManager.Register(TabWindow)で登録。
	/// 
	/// UserControlの親になることはできないみたいなので別ウィンドウとしている
	/// ウィンドウ呼び出し時にWindowOwnerやShow/ShowDialogを用いないように注意
	/// WindowOnwerを親Windowに設定する、または、そうしないと、背後のドラッグソースウィンドウがアクティブになり、タブ切り離しが不自然になる
	/// WindowOwnerはタブを引き受ける側が設定する。
	/// </summary>
	public partial class TabWindow : Window, IDragWindow
    {
        /// <summary>
        /// True only inside a move-or-resize loop, so moves outside that loop are not reported.
        /// </summary>
        bool _hasFocus = false;

		public TabWindow()
		{
			this.InitializeComponent();
		}

		private void OnSourceInitialized(object sender, EventArgs e)
		{
            DragWindowManager.Instance.Register(this);
			// The hook needs the native window handle, which exists only from SourceInitialized
			// on.
			var hss = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
			hss.AddHook(WndProc);
        }

        public void OnDragEnter()
        {
        }

        public void OnDrageLeave()
        {
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_ENTERSIZEMOVE = 0x0231;
            const int WM_EXITSIZEMOVE = 0x0232;
            const int WM_MOVE = 0x0003;

            if (msg == WM_ENTERSIZEMOVE)
            {
                _hasFocus = true;
            }
            else if (msg == WM_EXITSIZEMOVE)
            {
                _hasFocus = false;
                DragWindowManager.Instance.DragEnd(this);
                Console.WriteLine("DragEnd");
            }
            else if (msg == WM_MOVE && _hasFocus)
            {
                DragWindowManager.Instance.DragMove(this);
                Console.WriteLine("DragMove");
            }
            // Messages are always passed on to default processing.
            handled = false;
            return IntPtr.Zero;
        }

        private void OnClosed(object sender, EventArgs e)
		{
			var tabControl = DragWindowManager.Instance.TargetTabControl as ITabControl;
			// RemoveContentFromWindowで元にtabコンテンツがなくなるため前もって取得
			var content = GetConent();

			// ツリービュー内にドロップする処理がない点に注意
			if (content == null) return;

			// Without an ITabControl target there is nowhere to dock the content.
			tabControl?.AddTabItem(this.Title, content);
		}

		public void AddContent(Control content, TabItem tabItem)
        {
			// The content is detached from its TabItem first, because a WPF element can have only
			// one parent.
			tabItem.Content = null;     // tabItemから外す
			rootGrid.Children.Add(content);
		}

		public object? GetConent()
		{
			if (rootGrid.Children.Count == 0)
				return null;
			var content = rootGrid.Children[0];
			// Takes the first hosted element out of the window, so a second call returns the next
			// child or null.
			rootGrid.Children.RemoveAt(0);
			return content;

		}
	}
}
