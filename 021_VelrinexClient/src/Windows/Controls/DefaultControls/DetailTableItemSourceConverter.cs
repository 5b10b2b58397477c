/*
 * Turns a bound DataRowView into a new DataTable of its child rows for use as an items source. The
 * rows are found through the relation named by the row's table name plus the converter parameter.
 * It returns null when the value is not a DataRowView or the row has no children.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Data;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Utils;

namespace Velrinex.Client.Windows.Controls.DefaultControls
{
    public class DetailTableItemSourceConverter : IValueConverter
    {
        #region Methods

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            var settingGroupRow = (value as DataRowView);
            if (settingGroupRow == null)
                return null;

            DataTable settingGroupTable = settingGroupRow.DataView.Table;
            DataRow[] detailRows = settingGroupRow.Row.GetChildRows(settingGroupTable.TableName + parameter);

            // This check is needed because CopyToDataTable throws on an empty sequence.
            if (detailRows.Length == 0)
                return null;

            // The result is a new table holding copies of the child rows, so edits made to it do
            // not reach the source rows.
            return detailRows.CopyToDataTable();
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
