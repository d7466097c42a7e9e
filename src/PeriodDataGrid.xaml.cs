/*
 * A WPF user control that shows rows of per-period values in a DataGrid. It has caller-named text
 * columns bound to Column0, Column1 and so on, then a Units column, then one column per entry of
 * StaticModeltime.PeriodToYearList bound to Period{n}. Initialize must run before use, because it
 * builds the columns and records the column count and period range that CSV export, copy, fill and
 * paste all read. The visible period range starts from the shared configuration and can be changed
 * through the property dialog, which rebuilds the period columns via UpdatePeriodColumns. Edits,
 * selection changes and dialog confirmation are reported through events, and the grid and menu
 * handlers show exceptions in a message box.
 */
using Common;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace CommonControl
{
    /// <summary>
    /// PeriodDataGrid.xaml の相互作用ロジック
    /// </summary>
    public partial class PeriodDataGrid : UserControl
    {
        /// <summary>
        /// Used only from OnMouseMove, and only while CanDragDrop is true.
        /// </summary>
        DragDropHelper _dragDropHelper = new DragDropHelper();

        #region constructor

        /// <summary>
        /// Raised only after the property dialog closes with OK; it carries no data, so handlers
        /// read NumericFormat and PeriodRange themselves.
        /// </summary>
        public event EventHandler? PropertyChanged;
        /// <summary>
        /// Raised after one period cell has been written back to its row; StartPeriod and EndPeriod
        /// are both the edited period.
        /// </summary>
        public event EventHandler<PeriodCellEditEventArgs>? PeriodCellEdited;
        public event EventHandler<PeriodCellEditEventArgs>? SelectedRowChanged;
        /// <summary>
        /// Static, so every PeriodDataGrid instance raises it and one subscriber hears selection
        /// changes from all grids, with the raising grid as sender.
        /// </summary>
        public static event EventHandler<PeriodCellEditEventArgs>? StaticRowChanged;

        /// <summary>
        /// A .NET numeric format string applied to every period column binding; the property dialog
        /// expects one letter followed by a digit count, e.g. G6 or F2.
        /// </summary>
        public string NumericFormat { get; private set; } = "G6";

        public PeriodDataGrid()
        {
            InitializeComponent();
            CanDragDrop = true;
            // The initial period range and format come from the shared configuration;
            // Initialize(start, end, ...) or UpdatePeriodColumns can replace the range later.
            var config = XcamConfig.Instance;
            (_startPeriod, _endPeriod) = config.PeriodRange;
            NumericFormat = config.GetString("numeric-format", "G6");
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region property

        public string? Title { get; set; }

        /// <summary>
        /// ドラッグアンドドロップが有効かどうかを取得または設定します。
        /// </summary>
        public bool CanDragDrop { get; set; }

        /// <summary>
        /// Null until Rows or Initialize assigns it; ToCsvString returns null while it is null.
        /// </summary>
        List<PeriodDataRow>? _rows;

        /// <summary>
        /// Get or set rows of PeriodDataRow.
        /// </summary>
        public List<PeriodDataRow> Rows
        {
            get => _rows!;
            set
            {
                _rows = value;
                // Clearing ItemsSource first forces the grid to rebind even when the same list
                // instance is assigned again.
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = _rows;
            }
        }

        /// <summary>
        /// 選択行を取得または設定します。
        /// </summary>
        public PeriodDataRow? SelectedRow
        {
            // Null when nothing is selected or the selected item is not a PeriodDataRow.
            get => dataGrid.SelectedItem as PeriodDataRow;
            set => dataGrid.SelectedItem = value;
        }

        #endregion

        #region public method

        /// <summary>
        /// 列を指定してデータを初期化します。
        /// </summary>
        public void Initialize(params string[] cols)
        {
            var cols2 = new List<string>();
            cols2.AddRange(cols);
            Initialize(cols2);
        }

        /// <summary>
        /// 開始・終了Period、列を指定してデータを初期化します。
        /// </summary>
        public void Initialize(int startPeriod, int endPeriod, params string[] cols)
        {
            _startPeriod = startPeriod;
            _endPeriod = endPeriod;
            var cols2 = new List<string>(cols);
            Initialize(cols2);
        }

        /// <summary>
        /// 列名と行を指定してデータを初期化します。
        /// </summary>
        public void Initialize(List<string> cols, List<PeriodDataRow>? rows = null)
        {
            // Passed with the period range to PeriodDataRow.ToCsvString by table and row export.
            _columnCount = cols.Count;

            // All columns are rebuilt, Units and period columns included, so calling Initialize
            // again replaces the whole layout.
            dataGrid.Columns.Clear();

            if (cols != null)
            {
                for (int i = 0; i < cols.Count; ++i)
                {
                    // Caller column i binds two-way to the row property Column{i}, e.g. the third
                    // name binds to Column2.
                    var binding = new Binding($"Column{i}") { Mode = BindingMode.TwoWay };
                    var column =
                        new DataGridTextColumn()
                        {
                            Header = cols[i],
                            Binding = binding,
                            Width = 100,
                            CellStyle = (Style)Resources["_leftAlignmentStyle"]
                        };
                    dataGrid.Columns.Add(column);
                }
            }

            // Units follows the named columns, so the period columns are always the last block of
            // the grid, which UpdatePeriodColumns relies on.
            dataGrid.Columns.Add(
                 new DataGridTextColumn()
                 {
                     Header = "Units",
                     Binding = new Binding("Unit"),
                     CellStyle = (Style)Resources["_leftAlignmentStyle"]
                 });

            AddPeriodColumns();

            // rows may be null here, which leaves the grid empty until Rows is set.
            dataGrid.ItemsSource = rows;
            _rows = rows;
        }

        internal void UpdatePeriodColumns(int start, int end, string format)
        {
            _startPeriod = start;
            _endPeriod = end;
            NumericFormat = format;

            var years = Common.StaticModeltime.PeriodToYearList;
            for (int i = 0; i < years.Count; ++i)
            {
                // Removes one column from the end per year in the list, i.e. exactly the block
                // AddPeriodColumns appended, before a new block with the new range and format is
                // added.
                dataGrid.Columns.RemoveAt(dataGrid.Columns.Count - 1);
            }

            AddPeriodColumns();
        }

        void AddPeriodColumns()
        {
            var list = Common.StaticModeltime.PeriodToYearList;
            for (int i = 0; i < list.Count; ++i)
            {
                var period = Common.StaticModeltime.YearToPeriod(list[i]);
                // Header shows the period and then the year in brackets, e.g. period 3 gives "3
                // (Y)"; GetPeriodFromHeader later reads the number before the space back out.
                var header = $"{period} ({list[i]})";
                // The binding path uses the period number, not the list index; StringFormat is
                // fixed into the binding, so a format change only shows once the columns are
                // rebuilt.
                var b = new Binding($"Period{period}") { Mode = BindingMode.TwoWay, StringFormat = NumericFormat };

                var column =
                    new DataGridTextColumn()
                    {
                        Header = header,
                        Binding = b,
                        Width = 60,
                    };

                dataGrid.Columns.Add(column);
                // Visibility is decided by position i in the year list against the inclusive
                // stored range, e.g. with range (2, 4) positions 2 through 4 stay visible and all
                // others collapse.
                if (i < _startPeriod || i > _endPeriod)
                {
                    column.Visibility = Visibility.Collapsed;
                }
            }
        }

        int _startPeriod;
        int _endPeriod;
        /// <summary>
        /// Inclusive start and end of the visible period range; the property dialog reads it to
        /// preselect its year combos.
        /// </summary>
        public (int, int) PeriodRange
        {
            get => (_startPeriod, _endPeriod);
        }
        int _columnCount;

        public bool IsReadOnly
        {
            get => dataGrid.IsReadOnly;
            set
            {
                dataGrid.IsReadOnly = value;
                // The paste menu is only shown while the grid is editable.
                _contextMenuPaste.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public DataGrid DataGrid => dataGrid;

        /// <summary>
        /// データ表をCSV文字列形式に変換します。
        /// </summary>
        public string? ToCsvString()
        {
            // Returns null rather than an empty string when no rows were ever set.
            if (_rows == null)
            {
                return null;
            }

            StringBuilder builder = new StringBuilder();

            // An optional title becomes its own first line above the header row.
            if (!string.IsNullOrEmpty(Title))
            {
                builder.Append(Title);
                builder.AppendLine();
            }

            // The first header is written even if its column is hidden; later headers, Units and
            // period columns included, are written only when visible.
            builder.Append(dataGrid.Columns[0].Header);
            for (int col = 1; col < dataGrid.Columns.Count; ++col)
            {
                if (dataGrid.Columns[col].Visibility == Visibility.Visible)
                {
                    builder.AppendFormat(",{0}", dataGrid.Columns[col].Header);
                }
            }

            foreach (var row in _rows)
            {
                // Each row starts with a line break, so the text has no trailing newline.
                builder.AppendLine();
                builder.Append(row.ToCsvString(_columnCount, _startPeriod, _endPeriod));
            }

            return builder.ToString();
        }

        int GetPeriodFromHeader(string name)
        {
            // Keeps the text before the first space, e.g. "7 (Y)" gives 7; a header such as Units
            // does not parse and gives -1, which callers treat as not a period column.
            name = name.Split(' ')[0];
            return (!int.TryParse(name, out int period)) ? -1 : period;
        }

        PeriodDataRow GetSelectedRow()
        {
            // Throws when nothing is selected, so the menu handlers that call this show "No row is
            // selected." in a message box.
            return (dataGrid.SelectedValue as PeriodDataRow) ?? throw new ApplicationException("No row is selected.");
        }

        /// <summary>
        /// 選択されている行を引数rowで置き換えます。
        /// </summary>
        public void ReplaceSelectedRow(PeriodDataRow row)
        {
            // Finds the current selection by its list position, swaps the new row into that slot,
            // then rebinds so the grid shows the new object.
            var index = Rows.IndexOf(SelectedRow!);
            Rows[index] = row;
            SelectedRow = row;
            RefreshGrid();
        }

        /// <summary>
        /// グリッドのデータを再表示します。
        /// </summary>
        public void RefreshGrid()
        {
            // The selection is saved and restored because resetting ItemsSource clears it.
            var row = dataGrid.SelectedItem;
            var source = dataGrid.ItemsSource;
            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = source;
            dataGrid.SelectedItem = row;
        }

        /// <summary>
        /// 表示列を構成するプロパティダイアログを表示します。
        /// </summary>
        public void ShowProperty()
        {
            var dlg = new PeriodDataGridPropertyDlg(this);
            // The dialog has already applied its changes through UpdatePeriodColumns before
            // returning true, so PropertyChanged only notifies listeners.
            if (dlg.ShowDialog() == true)
            {
                this.PropertyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public double GetSelectedCellValue()
        {
            var row = GetSelectedRow();
            var cellInfo = dataGrid.CurrentCell;
            // The period comes from the current cell's column header; a non-period column gives
            // NaN instead of a value.
            var col = cellInfo.Column.Header.ToString()!;
            int period = GetPeriodFromHeader(col);
            return (period < 0) ? double.NaN : row.GetDataAsDouble(period);
        }

        public void FillSelectedRow(double val)
        {
            var row = GetSelectedRow();
            // Only periods inside the visible range, both ends included, are overwritten.
            for (int period = _startPeriod; period <= _endPeriod; ++period)
            {
                row.PeriodData![period] = val;
            }
            RefreshGrid();
        }

        public void CopySelectedRow()
        {
            var row = GetSelectedRow();
            // Joins the values from the start through the end period with commas, e.g. range (2,
            // 4) gives three values; the named and Units columns are left out.
            string str = row.PeriodData![_startPeriod].ToString()!;

            for (int period = _startPeriod + 1; period <= _endPeriod; ++period)
            {
                str += $",{row.PeriodData![period]}";
            }

            // Stored in the CSV data format, the same format PasteToSelectedRow reads back.
            Clipboard.SetData(DataFormats.CommaSeparatedValue, str);
        }

        public void PasteToSelectedRow()
        {
            var row = GetSelectedRow();
            var str = Clipboard.GetText(TextDataFormat.CommaSeparatedValue);

            // Empty or absent CSV clipboard text is rejected before any parsing.
            if (string.IsNullOrEmpty(str))
            {
                throw new ApplicationException("No data in clipboard.");
            }

            // remove '\r\n' from tail
            str = str!.TrimEnd('\r', '\n');

            // Text with commas is read as one row of values; otherwise it is split on line breaks,
            // e.g. "1\r\n2" gives two values.
            string[]? data = null;
            if (str.Contains(','))
            {
                data = str.Split(',');
            }
            else if (str.Length > 0)
            {
                data = str.Split("\r\n");
            }
            else
            {
                // Reached only when the text held nothing but trailing line breaks, since trimming
                // left it empty.
                throw new ApplicationException("Invalid format data in clipboard.");
            }

            // Values past _endPeriod are not written.
            for (int i = 0; i < data.Length && _startPeriod + i <= _endPeriod; ++i)
            {
                // Values fill periods from the start period on, e.g. start 5 and end 6 with three
                // values writes periods 5 and 6 and drops the third; a value that does not parse
                // throws after the earlier periods are already written.
                row.PeriodData![_startPeriod + i] = double.Parse(data[i]);
            }

            RefreshGrid();
        }

        #endregion
        #region event handler of control

        private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                string col = e.Column.Header.ToString()!;
                int period = GetPeriodFromHeader(col);
                // Edits to named or Units columns are cancelled, so only period cells can change
                // through editing.
                if (period < 0)
                {
                    e.Cancel = true;
                    return;
                }

                var textBox = (e.EditingElement as TextBox)!;
                var row = (e.Row.DataContext as PeriodDataRow)!;
                // Cells that are empty or already hold text keep the raw text; any other cell must
                // parse as a double, and on failure the message is shown and the row is left
                // unchanged.
                if (row.PeriodData![period] == null || row.PeriodData![period] is string)
                {
                    // setting string value fails in typed function
                    row.SetData(period, textBox.Text);
                }
                else
                {
                    var val = double.Parse(textBox.Text);
                    row.SetData(period, val);
                }

                // Listeners get the edited row and a one-period range.
                PeriodCellEdited?.Invoke(this, new PeriodCellEditEventArgs() { Row = row, StartPeriod = period, EndPeriod = period });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Deselection gives a null Row; the reported range is always the whole visible
                // range, not the current cell.
                var row = (e.AddedItems.Count == 0) ? null : e.AddedItems[0] as PeriodDataRow;
                var args = new PeriodCellEditEventArgs()
                {
                    Row = row,
                    StartPeriod = _startPeriod,
                    EndPeriod = _endPeriod,
                };

                SelectedRowChanged?.Invoke(this, args);
                StaticRowChanged?.Invoke(this, args);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (CanDragDrop)
                {
                    _dragDropHelper.OnMouseMove(this, e);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.GetType().Name);
            }
        }

        #endregion

        #region menu handler

        private void MenuPasteRow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PasteToSelectedRow();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void MenuCopyTable_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string str = ToCsvString()!;
                Clipboard.SetData(DataFormats.CommaSeparatedValue, str);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.GetType().Name);
            }
        }

        private void MenuCopyRow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This copies the row in the per-row table form of PeriodDataRow.ToCsvString,
                // while CopySelectedRow copies only the period values.
                string str = GetSelectedRow().ToCsvString(_columnCount, _startPeriod, _endPeriod)!;
                Clipboard.SetData(DataFormats.CommaSeparatedValue, str);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.GetType().Name);
            }
        }

        private void MenuProperty_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ShowProperty();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
