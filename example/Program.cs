/*
 * Builds one WPF window that uses the library's controls: a tab control with a drop overlay, a
 * period grid tab, an input list tab, a toolbar and a status line. The tab control and overlay are
 * registered on the shared DragWindowManager. Handlers from the input list and the up-down control
 * write into the status text or a local counter. The float button moves the selected tab's content
 * into a new TabWindow and removes the tab.
 */
using Common;
using CommonControl;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CommonControlExample
{
    /// <summary>
    /// One window that uses the library's controls as a caller does.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF needs the UI thread to be a single-threaded apartment; creating the Application or
        /// windows on an MTA thread throws.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            var app = new Application();
            var status = new TextBlock { Margin = new Thickness(4) };

            // The tab control, with the drop overlay laid over it, hidden until a window is dragged.
            var tabs = new DockTabControl();
            // It shares the Grid cell with the tabs and is added after them, so it draws on top of
            // them when made visible.
            var overlay = new DropOverlayControl { Visibility = Visibility.Hidden };
            DragWindowManager.Instance.TargetTabControl = tabs;
            DragWindowManager.Instance.DropOverlay = overlay;

            var grid = new PeriodDataGrid();
            grid.Initialize("Sector", "Technology");
            var coal = new PeriodDataRow { Column0 = "Power", Column1 = "Coal", Unit = "PJ" };
            var gas = new PeriodDataRow { Column0 = "Power", Column1 = "Gas", Unit = "PJ" };
            // Fills all Global.Periods (12) cells: coal falls from 100 to 45 (100 - 11 * 5), gas
            // rises from 50 to 77.5 (50 + 11 * 2.5); both call the double overload of SetData.
            for (int period = 0; period < Global.Periods; ++period)
            {
                coal.SetData(period, 100 - period * 5);
                gas.SetData(period, 50 + period * 2.5);
            }
            grid.Rows = new List<PeriodDataRow> { coal, gas };
            grid.IsReadOnly = false;
            tabs.Items.Add(new TabItem { Header = "Grid", Content = grid });

            var inputs = new ExpandableListview();
            inputs.ChangeItemTemplate(ExpandableListview.ItemTemplateStyle.Period);
            inputs.InsertTitleRow(InputCategory.Electricity, InputSubCategory.Electricity, "Power plants");
            inputs.GetInputRow(InputCategory.Electricity, InputSubCategory.Electricity, "Coal efficiency", "Power", "", "Coal");
            inputs.GetInputRow(InputCategory.Electricity, InputSubCategory.Electricity, "Gas efficiency", "Power", "", "Gas");
            // The cast uses as and ?., so a sender that is not an InputListviewRow shows "Edited "
            // with no name instead of throwing.
            inputs.ValueEdited = (sender, e) => status.Text = $"Edited {(sender as InputListviewRow)?.DisplayName}";
            inputs.SliderValueChanged = (sender, e) => status.Text = $"Slider moved from {e.OldValue} to {e.NewValue}";
            inputs.ResetData = (sender, e) => status.Text = $"Reset {(sender as InputListviewRow)?.DisplayName}";
            tabs.Items.Add(new TabItem { Header = "Inputs", Content = inputs });

            // Floats the selected tab; dragging the window over the tab headers, or closing it, docks it again.
            var floatButton = new Button { Content = "Float tab", Margin = new Thickness(4) };
            floatButton.Click += (sender, e) =>
            {
                // Does nothing when no tab is selected or when the tab's content is not a Control.
                if (tabs.SelectedItem is TabItem tab && tab.Content is Control content)
                {
                    // The ! only silences the nullable warning; a tab with a null Header would
                    // still throw here. Every tab built here has a string header.
                    var window = new TabWindow { Title = tab.Header.ToString()! };
                    window.AddContent(content, tab);
                    // The tab is removed only after its content has been handed to the window; the
                    // window is shown last.
                    tabs.Items.Remove(tab);
                    window.Show();
                }
            };

            // One counter captured by both lambdas; the prefix operators show the new value, so
            // Up, Up, Down shows 1, 2, 1.
            int number = 0;
            var numberText = new TextBlock { Text = "0", Margin = new Thickness(4), VerticalAlignment = VerticalAlignment.Center };
            var upDown = new NumericUpDown { Caption = "Number", Margin = new Thickness(4) };
            upDown.UpClicked = (sender, e) => numberText.Text = (++number).ToString();
            upDown.DownClicked = (sender, e) => numberText.Text = (--number).ToString();

            var checkList = new SingleModeCheckListBox { Margin = new Thickness(4) };
            checkList.ListBox.ItemsSource = new[] { "Coal", "Gas", "Nuclear" };

            var top = new StackPanel { Orientation = Orientation.Horizontal };
            top.Children.Add(floatButton);
            top.Children.Add(upDown);
            top.Children.Add(numberText);
            top.Children.Add(checkList);
            // Qualified because the imported System.Windows namespace also has a SplashScreen
            // type, and the short name would be ambiguous.
            top.Children.Add(new CommonControl.SplashScreen { Message = "CommonControl example", Width = 200 });
            top.Children.Add(new LoadingScreenControl());

            // A Grid without row or column definitions puts every child in one cell.
            var center = new Grid();
            center.Children.Add(tabs);
            center.Children.Add(overlay);

            var root = new DockPanel();
            // DockPanel fills the remaining space with its last child by default, so center must
            // be added after top and status.
            DockPanel.SetDock(top, Dock.Top);
            DockPanel.SetDock(status, Dock.Bottom);
            root.Children.Add(top);
            root.Children.Add(status);
            root.Children.Add(center);

            // Run blocks until the application shuts down; with the default shutdown mode that
            // waits for every open window, floated tab windows included.
            app.Run(new Window { Title = "CommonControl example", Width = 1100, Height = 600, Content = root });
        }
    }
}
