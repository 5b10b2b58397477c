/*
 * Converts a bound DataRowView into a boolean saying whether its row has child rows through the
 * relation named by the row's table name plus the converter parameter. Anything that is not a
 * DataRowView, a detached row, or a row with no children gives false.
 */
using Velrinex.Client.Common.Models;
using System;
using System.Data;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Windows.Controls.DefaultControls
{
    public class DetailButtonVisibleConverter : IValueConverter
    {
        #region Methods

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            var newRow = (value as DataRowView);
            if (newRow == null)
                return false;

            DataTable settingGroupTable = newRow.DataView.Table;

            if (newRow.Row.RowState == DataRowState.Detached)
                return false;

            // The relation name is the table name with the parameter appended, so table "Groups"
            // with parameter "Details" looks up "GroupsDetails". GetChildRows throws if no
            // relation has that name.
            DataRow[] detailRows = newRow.Row.GetChildRows(settingGroupTable.TableName + parameter);

            if (detailRows.Length == 0)
                return false;

            return true;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
