/*
 * Builds a table in memory. The columns are declared first, and each added row becomes an object
 * whose members are keyed by column caption.
 */
using DevExpress.Xpf.Core.Native;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Lua.UserInterface;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace Velrinex.Client.Common.Lua.Utilities
{
    public class DesktopListData : IListData
    {
        /// <summary>
        /// The lists can only be replaced inside this class, but callers can still change their
        /// contents through the getters.
        /// </summary>
        private List<IColumnModel> _columns;
        public List<IColumnModel> Columns
        {
            get { return _columns; }
            private set { _columns = value; }
        }

        private List<object> _rows;
        public List<object> Rows
        {
            get { return _rows; }
            private set { _rows = value; }
        }

        /// <summary>
        /// Evaluated lazily, so each time it is enumerated it casts the current rows again.
        /// </summary>
        public IEnumerable<IDataRow> RowsTypeSafe => Rows.Select(idr => (IDataRow)(dynamic)idr);

        /// <summary>
        /// Add a column to the result set
        /// </summary>
        public void AddColumn(string caption, LuaType fieldType)
        {
            Columns.Add(new ColumnModel() { Caption=caption, ColumnType=fieldType});
        }

        /// <summary>
        /// Add a row
        /// </summary>
        public void AddRow(ListRow row)
        {
            ExpandoObject newExpandedObject = new ExpandoObject();
            int columnIndex = 0;
            // ToDictionary reads the values in column order, so with columns A and B, A gets
            // row[0] and B gets row[1]. Duplicate captions throw, and with no columns the object
            // stays empty.
            newExpandedObject.AddRange(Columns.Select(c => c.Caption).ToDictionary(fieldName => fieldName, fieldName => row[columnIndex++]));
            Rows.Add(newExpandedObject);
        }

        public DesktopListData()
        {
            Columns = new List<IColumnModel>();
            Rows = new List<object>();
        }
    }
}
