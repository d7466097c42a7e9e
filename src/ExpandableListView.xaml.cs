/*
 * Shows InputListviewRow items in a grouped list view whose ItemsSource and DataContext are the
 * Items collection. Callers fill the list through InsertTitleRow and the find-or-create
 * GetInputRow overloads. They choose the look and grouping with ChangeItemTemplate and push values
 * in with SetData-based helpers or the slider setters. User edits come back the other way: text
 * boxes are checked on Enter or lost focus, the value is written into the row, and ValueEdited is
 * raised. Slider moves, selection changes and double-clicks are passed on through the public
 * delegate fields.
 */
using Common;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace CommonControl
{
    /// <summary>
    /// Interaction logic for ExpandableListView.xaml
    /// </summary>
    public partial class ExpandableListview : UserControl
    {
        /// <summary>
        /// These are plain delegate fields, not events, so any holder can replace or invoke them.
        /// They are called with the row or the control as sender.
        /// </summary>
        public RoutedPropertyChangedEventHandler<double>? SliderValueChanged;
        public RoutedEventHandler? ResetData;
        public SelectionChangedEventHandler? SelectionChanged;
        public RoutedEventHandler? ValueEdited;

        public enum ItemTemplateStyle
        {
            Menu,
            Period,
            SubCatPeriod,
            SubCatPeriodYearSliderPeriod,
            Single,
            SubCatSingle,
            SliderSingle,
            Slider,
            SubCatSlider,
            YearSlider,
        }

        public InputListviewRow SelctedRow
        {
            // Returns null when nothing is selected or when the selected item is not an
            // InputListviewRow.
            get => _listView.SelectedItem as InputListviewRow;
        }

        /// <summary>
        /// A one-shot switch. When set, the next slider change is swallowed and the switch resets
        /// itself to false.
        /// </summary>
        public bool IgnoreValueChanged { get; set; }

        /// <summary>
        /// The constructor binds to this instance. Assigning a new collection to the field later
        /// leaves the view bound to the old one.
        /// </summary>
        public ObservableCollection<InputListviewRow> Items = new ObservableCollection<InputListviewRow>();

        public ExpandableListview()
        {
            InitializeComponent();

            DataContext = Items;

            _listView.ItemsSource = Items;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {

        }

        public void InsertTitleRow(InputCategory cat, InputSubCategory subcat, ParamCategory paramCat, string displayName)
        {
            InputListviewRow row = new InputListviewRow(cat, subcat, paramCat, displayName);
            row.IsTitleRow = true;
            Items.Add(row);
        }

        public void InsertTitleRow(InputCategory cat, InputSubCategory subcat, string displayName)
        {
            // Uses Building_Cooling as a fixed param category. Like the other overload, it always
            // appends a new title row with no duplicate check.
            InputListviewRow row = new InputListviewRow(cat, subcat, ParamCategory.Building_Cooling, displayName);
            row.IsTitleRow = true;
            Items.Add(row);
        }


        public InputListviewRow GetInputRow(InputCategory cat, InputSubCategory subcat, ParamCategory paramCat, string displayName, string consumer, string node, string name, string node2)
        {
            // A find-or-create step. The lookup overload compares category, subcategory, param
            // category, display name, consumer, node, attribute name and node2, and a new row is
            // appended only when none of them match.
            var row = FindInputRow(cat, subcat, paramCat, displayName, consumer, node, name, node2);
            if (row == null)
            {
                row = new InputListviewRow(cat, subcat, paramCat, displayName, consumer, node, name, node2);
                Items.Add(row);
            }
            return row;
        }

        public InputListviewRow GetInputRow(InputCategory cat, InputSubCategory subcat, string displayName, string consumer, string node, string name, string node2)
        {
            // The same find-or-create step, but without the param category in the comparison.
            var row = FindInputRow(cat, subcat, displayName, consumer, node, name, node2);
            if (row == null)
            {
                row = new InputListviewRow(cat, subcat, displayName, consumer, node, name, node2);
                Items.Add(row);
            }
            return row;
        }

        public InputListviewRow GetInputRow(InputCategory cat, InputSubCategory subcat, string displayName, string sector = "", string subsector = "", string tech = "")
        {
            // Matching compares only category, subcategory, display name, sector, subsector and
            // technology. A newly created row gets empty node, attribute name and node2.
            var row = FindInputRow(cat, subcat, displayName, sector, subsector, tech);
            if (row == null)
            {
                row = new InputListviewRow(cat, subcat, displayName, sector, subsector, tech, "", "", "");
                Items.Add(row);
            }
            return row;
        }

        public InputListviewRow GetInputRow(InputCategory cat, InputSubCategory subcat, string displayName, string sector, string subsector, string tech, string node, string name, string node2, int tickFrequency = 0, int minValue = 0, int maxValue = 0)
        {
            // This lookup ignores cat, subcat and displayName. An existing row with the same six
            // strings is returned even if it sits under another category.
            var row = Items.FirstOrDefault(item => item.Sector == sector
                && item.Subsector == subsector
                && item.Technology == tech
                && item.Node == node
                && item.AttName == name
                && item.Node2 == node2);
            if (row == null)
            {
                row = new InputListviewRow(cat,subcat, displayName, sector, subsector, tech, node, name, node2);

                // A zero tick frequency keeps the row's default. Likewise a range is applied only
                // when min and max differ: for example 0 and 100 set it, while the defaults 0 and
                // 0, or 5 and 5, leave it alone.
                if (tickFrequency != 0)
                {
                    row.TickFrequency = tickFrequency;
                }

                if (minValue != maxValue)
                {
                    row.MinimumValue = minValue;
                    row.MaximumValue = maxValue;
                }

                Items.Add(row);
            }
            return row;
        }

        public InputListviewRow GetInputRow(InputCategory cat, InputSubCategory subcat, ParamCategory paramCat, string displayName, string sector, string subsector, string tech, string node, string name, string node2, int tickFrequency = 0, int minValue = 0, int maxValue = 0)
        {
            // Uses the lookup that matches on param category plus the six strings, so category and
            // display name do not stop a match.
            var row = FindInputRow(cat, subcat, paramCat, displayName, sector, subsector, tech, node, name, node2);
            if (row == null)
            {
                row = new InputListviewRow(cat, subcat, paramCat, displayName, sector, subsector, tech, node, name, node2);

                if (tickFrequency != 0)
                {
                    row.TickFrequency = tickFrequency;
                }

                if (minValue != maxValue)
                {
                    row.MinimumValue = minValue;
                    row.MaximumValue = maxValue;
                }

                Items.Add(row);
            }
            return row;
        }

        public InputListviewRow FindInputRow(InputCategory cat, InputSubCategory subcat, ParamCategory paramCat, string displayName, string sector, string subsector, string tech, string node, string name, string node2)
        {
            foreach (var item in Items)
            {
                // cat, subcat and displayName are accepted but take no part in the comparison. The
                // first row found in Items order wins.
                if (paramCat == item.ParamCategory
                    && item.Sector == sector
                    && item.Subsector == subsector
                    && item.Technology == tech
                    && item.Node == node
                    && item.AttName == name
                    && item.Node2 == node2)
                {
                    return item;
                }
            }

            return null;
        }

        public InputListviewRow FindInputRow(InputCategory cat, InputSubCategory subcat, ParamCategory paramCat, string displayName, string consumer, string node, string name, string node2)
        {
            foreach (var item in Items)
            {
                if (item.Category == cat && item.SubCategory == subcat && item.ParamCategory == paramCat && item.Consumer == consumer && item.DisplayName == displayName && item.Node == node && item.AttName == name && item.Node2 == node2)
                {
                    return item;
                }
            }

            return null;
        }

        public InputListviewRow FindInputRow(InputCategory cat, InputSubCategory subcat, string displayName, string consumer, string node, string name, string node2)
        {
            foreach (var item in Items)
            {
                if (item.Category==cat && item.SubCategory ==subcat && item.Consumer == consumer && item.DisplayName == displayName && item.Node == node && item.AttName == name && item.Node2 == node2)
                {
                    return item;
                }
            }

            return null;
        }

        public InputListviewRow FindInputRow(InputCategory cat, InputSubCategory subcat, string displayName, string sector, string subsector, string technology)
        {
            foreach (var item in Items)
            {
                if (item.Category == cat && item.SubCategory == subcat  && item.DisplayName == displayName && item.Sector == sector && item.Subsector == subsector && item.Technology == technology)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// The first row with the same category, subcategory and display name wins. Other fields
        /// are not compared.
        /// </summary>
        public InputListviewRow FindInputRow(InputCategory cat, InputSubCategory subcat, string displayName)
        {
            foreach (var item in Items)
            {
                if (item.Category == cat && item.SubCategory == subcat && item.DisplayName == displayName)
                {
                    return item;
                }
            }

            return null;
        }

        public void SetSliderValue(double value, InputListviewRow row)
        {
            // UpdateLayout makes the list generate item containers before they are looked up.
            // Without it, a row that was just added may have no container yet.
            _listView.UpdateLayout();

            var container = _listView.ItemContainerGenerator.ContainerFromItem(row) as ListViewItem;
            ContentPresenter contentPresenter = FindVisualChild<ContentPresenter>(container);
            // The slider is the element named "slider" in the data template of the first
            // ContentPresenter inside the row's container. Templates without one make this a
            // silent no-op.
            var slider = contentPresenter.ContentTemplate.FindName("slider", contentPresenter) as Slider;

            if (slider == null)
            {
                return;
            }
            slider.Value = value;

        }


        public void SetSliderValues(params double[] values)
        {
            _listView.UpdateLayout();

            // Values map onto the last rows of Items. For example, 10 items and 3 values give
            // count 7, so rows 7, 8 and 9 get values[0], values[1] and values[2].
            int count = Items.Count - values.Length;

            for (int i = 0; i < values.Length; i++)
            {
                var container = _listView.ItemContainerGenerator.ContainerFromItem(Items[i + count]) as ListViewItem;

                // The loop stops at the first row with no generated container or no slider, so any
                // later values are not applied.
                if (container == null)
                {
                    return;
                }

                ContentPresenter contentPresenter = FindVisualChild<ContentPresenter>(container);

                var slider = contentPresenter.ContentTemplate.FindName("slider", contentPresenter) as Slider;

                if (slider == null)
                {
                    return;
                }

                // Each slider set here is also disabled. SetSliderValue does not do this.
                slider.IsEnabled = false;

                slider.Value = values[i];
            }
        }

        private childItem FindVisualChild<childItem>(DependencyObject obj)
         where childItem : DependencyObject
        {
            // A depth-first search. Each child is tested and then searched before its next
            // sibling, and the first match is returned, or null if there is none.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;

                }
            }
            return null;
        }

        public void UpdateItemsSource()
        {
            // Refresh re-applies the view's sorting and grouping, for example after a row property
            // used by PropertyGroupDescription has changed.
            CollectionViewSource.GetDefaultView(_listView.ItemsSource).Refresh();
        }

        public void ChangeItemTemplate(ItemTemplateStyle style)
        {
            DataTemplate dataTemplate;
            string propertyToGroupBy;

            Style containerStyle;

            // Each style picks a group container style, an item template and the row property to
            // group by. Menu and any other unlisted value fall to the default, which groups by
            // Category. FindResource throws if a key is not found.
            switch (style)
            {
                case ItemTemplateStyle.Period:

                    containerStyle = FindResource("ExpandedPeriodGroupStyle") as Style;
                    dataTemplate = (DataTemplate)FindResource("PeriodDataTemplate");

                    propertyToGroupBy = "SubCategoryString";

                    break;
                case ItemTemplateStyle.SubCatPeriod:

                    containerStyle = FindResource("CollapsedPeriodGroupStyle") as Style;
                    dataTemplate = (DataTemplate)FindResource("PeriodDataTemplate");

                    propertyToGroupBy = "ParamCategoryString";

                    break;

                case ItemTemplateStyle.SubCatPeriodYearSliderPeriod:

                    containerStyle = FindResource("CollapsedPeriodGroupStyle") as Style;
                    dataTemplate = (DataTemplate)FindResource("PeriodYearSliderDataTemplate");

                    propertyToGroupBy = "ParamCategoryString";

                    break;
                case ItemTemplateStyle.Single:

                    containerStyle = FindResource("ExpanedSimpleGroupStyle") as Style;
                    dataTemplate = (DataTemplate)FindResource("SingleDataTemplate");

                    propertyToGroupBy = "SubCategoryString";

                    break;
                case ItemTemplateStyle.SubCatSingle:

                    containerStyle = FindResource("CollapsedSimpleGroupStyle") as Style;
                    dataTemplate = (DataTemplate)FindResource("SingleDataTemplate");

                    propertyToGroupBy = "ParamCategoryString";

                    break;
                case ItemTemplateStyle.SliderSingle:

                    containerStyle = FindResource("ExpanedSimpleGroupStyle") as Style;
                    dataTemplate = (DataTemplate)FindResource("SliderSingleDataTemplate");

                    propertyToGroupBy = "SubCategoryString";

                    break;
                case ItemTemplateStyle.Slider:

                    containerStyle = FindResource("ExpanedSimpleGroupStyle") as Style;
                    dataTemplate = (DataTemplate)FindResource("SliderDataTemplate");

                    propertyToGroupBy = "SubCategoryString";

                    break;
                case ItemTemplateStyle.SubCatSlider:

                    containerStyle = FindResource("CollapsedSimpleGroupStyle") as Style;
                    dataTemplate = (DataTemplate)FindResource("SliderDataTemplate");

                    propertyToGroupBy = "ParamCategoryString";

                    break;

                case ItemTemplateStyle.YearSlider:

                    containerStyle = FindResource("ExpanedSimpleGroupStyle") as Style;
                    dataTemplate = (DataTemplate)FindResource("YearSliderDataTemplate");

                    propertyToGroupBy = "SubCategoryString";

                    break;

                default:

                    containerStyle = FindResource("ExpanedSimpleGroupStyle") as Style;
                    dataTemplate = (DataTemplate)FindResource("SimpleDataTemplate");

                    propertyToGroupBy = "Category";

                    break;

            }

            // The group style is replaced rather than added, so only one group level is ever
            // styled.
            _listView.GroupStyle.Clear();
            _listView.GroupStyle.Add(new GroupStyle() { ContainerStyle = containerStyle });

            _listView.ItemTemplate = dataTemplate;

            var view = CollectionViewSource.GetDefaultView(_listView.ItemsSource);
            // Any sort set through Sort is cleared here, and it must be set again after a template
            // change.
            view.SortDescriptions.Clear();
            view.GroupDescriptions.Clear();

            view.GroupDescriptions.Add(new PropertyGroupDescription(propertyToGroupBy));
        }

        private void ValidateData(TextBox tb)
        {
            var data = tb.DataContext as InputListviewRow;
            // The text box Tag must hold the period index as an integer string. int.Parse throws
            // otherwise.
            int period = int.Parse(tb.Tag.ToString());

            if (double.TryParse(tb.Text, out double result))
            {
                //无论如何都trigger 一次数据更新事件，不然数值归零时会有问题
                data.SetData(period, result);

                if (ValueEdited != null)
                {
                    ValueEdited(data, null);
                }
            }
            else
            {
                // Text that does not parse is replaced with the row's stored value for that
                // period, and ValueEdited is not raised.
                tb.Text = data.GetDataAsDouble(period).ToString();
            }

        }

        private void ValidateYearData(TextBox tb)
        {
            var data = tb.DataContext as InputListviewRow;
            int period = int.Parse(tb.Tag.ToString());

            if (double.TryParse(tb.Text, out double result))
            {
                //截断到5整数倍的数值
                if (result % 5 != 0)
                {
                    // Truncates toward zero to a multiple of 5. For example 2017 gives 403.4, then
                    // 403, then 2015, and -7 gives -1.4, then -1, then -5.
                    result = (int)(result / 5) * 5;
                }

                //无论如何都trigger 一次数据更新事件，不然数值归零时会有问题
                data.SetData(period, result);

                if (ValueEdited != null)
                {
                    ValueEdited(data, null);
                }
            }
            else
            {
                tb.Text = data.GetDataAsDouble(period).ToString();
            }

        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var textbox = sender as TextBox;
            ValidateData(textbox);
        }

        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            var textbox = sender as TextBox;
            // Both Enter and LostFocus validate, so pressing Enter and then leaving the box writes
            // the value and raises ValueEdited twice.
            if (e.Key == Key.Return)
            {
                ValidateData(textbox);
            }
        }

        private void YearTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var textbox = sender as TextBox;
            ValidateYearData(textbox);
        }

        private void YearTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            var textbox = sender as TextBox;
            if (e.Key == Key.Return)
            {
                ValidateYearData(textbox);
            }
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (IgnoreValueChanged)
            {
                IgnoreValueChanged = false;
                return;
            }

            // Convert.ToInt32 rounds half to even, so 2.5 becomes 2 and 3.5 becomes 4 before the
            // values are passed on as doubles.
            double old = System.Convert.ToInt32(e.OldValue);
            double current = System.Convert.ToInt32(e.NewValue);

            if (SliderValueChanged != null)
            {
                SliderValueChanged(sender, new RoutedPropertyChangedEventArgs<double>(old, current));
            }
        }

        public void UpdateParamUI(PeriodVector<double> vec, InputListviewRow row, int startPeriod = 4)
        {
            // Copies periods from startPeriod up to Global.Periods - 1 into the row. Earlier
            // periods keep their values, and a startPeriod at or past Global.Periods copies
            // nothing.
            for (int p = startPeriod; p < Global.Periods; p++)
            {
                row.SetData(p, vec[p]);
            }
        }

        private void _listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectionChanged != null)
            {
                // Passes on the list view's own sender and arguments unchanged.
                SelectionChanged(sender, e);

            }
        }

        public void SelectIndex(int index)
        {
            // Standard ListView behaviour applies, so an index of -1 clears the selection.
            _listView.SelectedIndex = index;
        }

        public void Sort(string sortDescription)
        {
            var view = CollectionViewSource.GetDefaultView(_listView.ItemsSource) as CollectionView;
            view.SortDescriptions.Clear();
            // Replaces any existing sort with a single ascending sort on the named row property.
            // Grouping is kept.
            view.SortDescriptions.Add(new SortDescription(sortDescription, ListSortDirection.Ascending));
        }

        private void _listView_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the request handled stops the list from scrolling on its own to bring a
            // focused or selected item into view.
            e.Handled = true;
            return;
        }

        private void sliderTextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double-click resets. The row behind the text block is the sender, and the
            // arguments are null.
            if (e.ClickCount == 2)
            {
                var row = ((sender as TextBlock).DataContext) as InputListviewRow;
                ResetData?.Invoke(row, null);
            }
        }

        public void Clear()
        {
            // Removes every row, title rows included. The template, grouping and sort settings
            // stay in place.
            Items.Clear();
        }
    }
}
