using System;
using System.Linq;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Windows.DataLayer;
using Xunit;
using DataLayerFactory = Velrinex.Client.Common.DataLayer.Factory;
using DBNull = Velrinex.Client.Windows.DataLayer.DBNull;

namespace Velrinex.Tests.DataModel
{
    public class DataLayerTests
    {
        /// <summary>
        /// The factory is static. Every test calls NewTable, which registers the implementations
        /// again, so test order does not matter.
        /// </summary>
        private static IDataTable NewTable()
        {
            // The program hands the factory the desktop table, column and null objects.
            DataLayerFactory.Create(new DataTableDesktop(), new DataColumnDesktop(), new DBNull());
            var table = DataLayerFactory.CreateDataTable();
            table.Columns.Add("GUID", typeof(string));
            table.Columns.Add(DataLayerFactory.CreateDataColumn("NAME", typeof(string)));
            // Rows.Find looks rows up by this key.
            table.PrimaryKey = new[] { table.Columns["GUID"] };
            return table;
        }

        [Fact]
        public void RowsAreAddedFoundAndReadThroughTheInterfaces()
        {
            var table = NewTable();
            table.Rows.Add(new object[] { "a1", "Alpha" });
            var row = table.NewRow();
            row["GUID"] = "b2";
            // A database null written here reads back as a null string through Field<string>.
            row[1] = DataLayerFactory.DBNull().Value;
            table.Rows.Add(row);

            Assert.Equal(new[] { "GUID", "NAME" }, table.Columns.Select(c => c.ColumnName));
            Assert.Equal(1, table.Columns.IndexOf("NAME"));
            Assert.Equal("Alpha", table.Rows.Find("a1").Field<string>("NAME"));
            Assert.Equal("b2", table.Rows[1].GetGuid());
            Assert.Null(table.Rows[1].Field<string>("NAME"));
            Assert.Same(table, table.Rows[0].Table);

            // Merging into a fresh instance of the table brings over both rows.
            var copy = table.CreateInstance();
            copy.Merge(table);
            Assert.Equal(2, copy.Rows.Count);
        }

        [Fact]
        public void UnknownKeyOrColumnGivesNull()
        {
            var table = NewTable();
            table.Rows.Add(new object[] { "a1", "Alpha" });

            Assert.Null(table.Rows.Find("zz"));
            Assert.Null(table.Columns["AGE"]);
            Assert.False(table.Columns.Contains("AGE"));
            // Lookups through Columns give null for an unknown name, but the row indexer throws.
            Assert.Throws<ArgumentException>(() => table.Rows[0]["AGE"]);
        }

        [Fact]
        public void EditOptionsCarryTheirMode()
        {
            // A new window activates its content unless told otherwise.
            var window = EditOptions.NewWindow("grid", multiselect: false);

            Assert.Equal(EditModes.NewWindow, window.EditMode);
            Assert.True(window.ActivateContent);
            Assert.False(window.MultiSelectEnabled);
            Assert.Null(EditOptions.NewTab().InvokingObject);
            Assert.Equal(EditModes.Regular, EditOptions.Regular.EditMode);
        }
    }
}
