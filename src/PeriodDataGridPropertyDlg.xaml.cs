/*
 * A modal dialog that edits a PeriodDataGrid's number format and visible period range. The
 * constructor splits NumericFormat into a G or F choice and a digit count from 0 to 7, and turns
 * the stored periods into years for two combos filled from the grid's year list. On OK the chosen
 * combo positions are sent back as the period range with the rebuilt format.
 */
using Common;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CommonControl
{
    /// <summary>
    /// PeriodDataGridPropertyDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class PeriodDataGridPropertyDlg : Window
    {
        PeriodDataGrid _grid;

        public PeriodDataGridPropertyDlg(PeriodDataGrid grid)
        {
            InitializeComponent();

            this.Owner = Application.Current.MainWindow;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this._grid = grid;
            _radioFormatG.IsChecked = (_grid.NumericFormat[0] == 'G');
            _radioFormatF.IsChecked = (_grid.NumericFormat[0] == 'F');
            _comboNumeric.ItemsSource = Enumerable.Range(0, 8).ToList();
            // Reads everything after the first letter as the count, e.g. "G6" gives 6; a count not
            // in 0 to 7 leaves the combo without a selection.
            int num = int.Parse(_grid.NumericFormat.Substring(1));
            _comboNumeric.SelectedItem = num;

            _comboStartYear.ItemsSource = Common.StaticModeltime.PeriodToYearList;
            _comboEndYear.ItemsSource = Common.StaticModeltime.PeriodToYearList;
            _comboStartYear.SelectedItem = Common.StaticModeltime.PeriodToYear(_grid.PeriodRange.Item1);
            _comboEndYear.SelectedItem = Common.StaticModeltime.PeriodToYear(_grid.PeriodRange.Item2);
        }

        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Combo positions serve directly as periods, matching the position-based
                // visibility check in AddPeriodColumns.
                int istart = _comboStartYear.SelectedIndex;
                int iend = _comboEndYear.SelectedIndex;

                // Equal start and end pass as a one-period range; only an end before the start is
                // rejected.
                if (iend - istart + 1 <= 0)
                {
                    MyMessageBox.Show("End year must be greater than the start year.", MessageBoxButton.OK, null);
                    return;
                }

                char fmt = (_radioFormatG.IsChecked == true) ? 'G' : 'F';
                var num = (int)_comboNumeric.SelectedItem;
                string strNum = $"{fmt}{num}";

                _grid.UpdatePeriodColumns(istart, iend, strNum);
                DialogResult = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.GetType().Name);
            }
        }
    }
}
