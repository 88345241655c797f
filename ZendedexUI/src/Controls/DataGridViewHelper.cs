/*
 * Static helpers that read, set or toggle a check-box cell found by column name and row index, and
 * collect the rows whose cell is checked. A cell that is not a DataGridViewCheckBoxCell is ignored
 * when writing and reads as unchecked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Zendedex.UI.Controls
{
    public static class DataGridViewHelper
    {
        public static void UpdateRowCheckedValue(DataGridView control, string checkboxColumnName, int rowIndex, bool isChecked)
        {
            DataGridViewCheckBoxCell cell = control[checkboxColumnName, rowIndex] as DataGridViewCheckBoxCell;
            if (cell != null)
            {
                cell.Value = (object)isChecked;
            }
        }

        public static void UpdateRowCheckedValue(DataGridView control, string checkboxColumnName, int rowIndex, bool isChecked, bool autoEndEdit)
        {
            if (autoEndEdit)
            {
                // Commits any edit still in progress before the new value is written.
                control.EndEdit();
            }
            DataGridViewCheckBoxCell cell = control[checkboxColumnName, rowIndex] as DataGridViewCheckBoxCell;
            if (cell != null)
            {
                cell.Value = (object)isChecked;
            }
        }

        public static void InvertRowCheckedValue(DataGridView control, string checkboxColumnName, int rowIndex)
        {
            DataGridViewCheckBoxCell cell = control[checkboxColumnName, rowIndex] as DataGridViewCheckBoxCell;
            if (cell != null)
            {
                // A null value counts as unchecked, so null and false both become true and only
                // true becomes false.
                var newValue = (!((cell.Value != (object)null) && ((bool)cell.Value)));
                cell.Value = (object)newValue;
            }
        }

        public static bool GetRowCheckedValue(DataGridView control, string checkboxColumnName, int rowIndex)
        {
            DataGridViewCheckBoxCell cell = (control[checkboxColumnName, rowIndex] as DataGridViewCheckBoxCell);
            // A null value or a non-check-box cell reads as false; a non-null value is cast to
            // bool.
            return ((cell != null) && (cell.Value != null) && ((bool)cell.Value));
        }

        public static DataGridViewRow[] GetCheckedRows(DataGridView control, string checkboxColumnName)
        {
            List<DataGridViewRow> list = new List<DataGridViewRow>();
            // The rows are returned in grid order.
            for (int i = 0; i < control.Rows.Count; i++)
            {
                if (DataGridViewHelper.GetRowCheckedValue(control, checkboxColumnName, i))
                {
                    list.Add(control.Rows[i]);
                }
            }
            return list.ToArray();
        }
    }
}
