using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Velrinex.Forms;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Common.ServerConnector;

//Tabellenansicht (wird unterscheiden zwischen "vorgeladen" und On-the-Fly)

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : System.Windows.Controls.UserControl, Client.Common.ServerConnector.IDatabaseObjectContainer, IDesktopUserControlWithSettings, Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainer, Client.Windows.Controls.DefaultControls.ITransversableElement, Client.Windows.Controls.DefaultControls.IFocusableElement, Client.Windows.Controls.Classes.IReportUIGrid
    {
        private readonly HashSet<object> displayTextHookedColumns = new HashSet<object>();

        /// <summary>
        /// Both Edit overloads delegate to the internal control, which holds the actual edit logic.
        /// </summary>
        private async Task<bool> Edit(string guid, EditOptions editOptions = null)
        {
            return await (this as IInternalControl).Edit(guid, editOptions);
        }

        /// <summary>
        /// Edit the current dataset (commits new record when appendrecord is set)
        /// </summary>
        public async Task<bool> Edit(EditOptions editOptions = null)
        {
            return await (this as IInternalControl).Edit(editOptions);
        }

        /// <summary>
        /// Refresh all fields
        /// </summary>
        public async Task Refresh()
        {

            foreach (var column in this.Columns)
            {
                var info = (this as IInternalControl).GetFieldInformation(column);
                // Only an explicit true marks the column read-only; false or null leaves it
                // editable.
                column.IsReadOnly = (info.ReadOnly == true);

                // The display text handler is attached only once per column, so repeated
                // refreshes do not stack handlers.
                if (displayTextHookedColumns.Add(column))
                column.CustomColumnDisplayText += (t, e) =>
                {

                    decimal number = 0;

                    // A cell that cannot be read as a decimal keeps its default display text
                    // instead of raising during rendering.
                    try
                    {
                        number = this.Value<decimal>(e.RowHandle, e.Column);
                    }
                    catch (Exception h)
                    {
                        return;
                    }

                    e.DisplayText = Velrinex.Client.Common.Utils.Formatter.Format(number);

                };
            }

        }

        public List<DatabaseObjectContainerSettingType> SettingTypes
        {
            get
            {
                List<DatabaseObjectContainerSettingType> s = new List<DatabaseObjectContainerSettingType>();
                s.Add(new DatabaseObjectContainerSettingType() { Header = "Appearance", Tag = GridSettingType.Header });
                s.Add(new DatabaseObjectContainerSettingType() { Header = "Appearance", Tag = GridSettingType.Table });

                // Without columns the list still holds the two appearance entries, so callers
                // always receive at least Header and Table.
                if (this.Columns == null) return s;
                foreach (var column in this.Columns)
                {
                    // Each column is its own setting identifier, so the category text is just a
                    // label built from the field descriptor name.
                    s.Add(new DatabaseObjectContainerSettingType() { Header = "Column - " + column.Field.Descriptor.Name + "", Tag = column });
                }

                return s;
            }
        }


        /// <summary>
        /// Filter data via filter conditions within the GUI (inkl. Filteroptionen des Users)
        /// </summary>
        public async Task Filter(string filtertext, cFilter filter)
        {
            // Rows are computed before the grid is cleared, so the old rows stay visible while the
            // filter runs.
            List<TableRow> rows = await (this as IInternalControl).FilterToRows(filtertext, filter);
            (this as IInternalControl).ClearRows();
            await (this as IInternalControl).AddRows(rows);
        }


        public void MoveDown(bool extendSelection)
        {
            MoveSelectionBy(1, extendSelection);
        }

        /// <summary>
        /// Horizontal moves do nothing here; only vertical selection moves are supported.
        /// </summary>
        public void MoveLeft(bool extendSelection)
        {
        }

        /// <summary>
        /// A page is a fixed 15 rows, not the visible height; MovePageUp moves by the same amount
        /// in the other direction.
        /// </summary>
        public void MovePageDown(bool extendSelection)
        {
            MoveSelectionBy(15, extendSelection);
        }

        public void MovePageUp(bool extendSelection)
        {
            MoveSelectionBy(-15, extendSelection);
        }

        public void MoveRight(bool extendSelection)
        {
        }

        public void MoveUp(bool extendSelection)
        {
            MoveSelectionBy(-1, extendSelection);
        }

        /// <summary>
        /// Öffnet dynamische Einstellungsseie für den Viewer
        /// </summary>
        async Task IDesktopUserControlWithSettings.ShowSettings()
        {
            await this.ShowSettings();
        }
    }

    public partial class VelrinexGrid : IInternalControl
    {
        #region The internal control (the working part that Edit, Refresh and Filter hand on to)

        /// <summary>
        /// A row of the grid's object, as the filter reads it from the server.
        /// </summary>
        internal class TableRow
        {
            public TableRow(IDataRow row)
            {
                this.Row = row;
            }

            public IDataRow Row { get; }
        }

        /// <summary>
        /// What the grid knows of the field a column shows; ReadOnly is null when the grid's table
        /// has no such field.
        /// </summary>
        internal class FieldInformation
        {
            public bool? ReadOnly { get; set; }
        }

        /// <summary>
        /// A record is opened the way a double click opens it, without edit options of its own.
        /// </summary>
        Task<bool> IInternalControl.Edit(string guid, EditOptions editOptions)
        {
            return this.OpenRecordAsync(guid);
        }

        /// <summary>
        /// Opens the record of the focused row.
        /// </summary>
        Task<bool> IInternalControl.Edit(EditOptions editOptions)
        {
            return this.OpenRecordAsync(this.GetGuidFromActiveRecord(false));
        }

        FieldInformation IInternalControl.GetFieldInformation(VelrinexGridColumn column)
        {
            cField field = this.ConnectorDataTable?.Fields?[column.Name];
            return new FieldInformation { ReadOnly = field?.ControlReadOnly };
        }

        /// <summary>
        /// Reads the rows of the grid's object with the filter (or, without one, the filter text)
        /// from the server; the grid's own table is left as it is.
        /// </summary>
        async Task<List<TableRow>> IInternalControl.FilterToRows(string filterText, cFilter filter)
        {
            var table = new ServerConnectorDataTable(this.Connector, this.ObjectName, this.ConnectorDataTable.FieldNames);
            if (filter != null)
            {
                await table.Open(filter);
            }
            else
            {
                await table.Open(filterText ?? string.Empty, true, null);
            }

            var rows = new List<TableRow>();
            if (table.Rows != null)
            {
                foreach (IDataRow row in table.Rows)
                {
                    rows.Add(new TableRow(row));
                }
            }

            return rows;
        }

        void IInternalControl.ClearRows()
        {
            this.gridDataControl1.ItemsSource = null;
        }

        Task IInternalControl.AddRows(List<TableRow> rows)
        {
            var items = new List<IDataRow>();
            if (this.gridDataControl1.ItemsSource is IEnumerable<IDataRow> shown)
            {
                items.AddRange(shown);
            }

            foreach (TableRow row in rows)
            {
                items.Add(row.Row);
            }

            this.gridDataControl1.ItemsSource = items;
            return Task.CompletedTask;
        }

        /// <summary>
        /// The value of a cell, converted to T.
        /// </summary>
        public T Value<T>(int rowHandle, DevExpress.Xpf.Grid.ColumnBase column)
        {
            return (T)Convert.ChangeType(this.gridDataControl1.GetCellValue(rowHandle, column.FieldName), typeof(T), System.Globalization.CultureInfo.CurrentCulture);
        }

        #endregion

        public partial class VelrinexGridColumn
        {
            public bool IsReadOnly
            {
                get => this.GridColumn.ReadOnly;
                set => this.GridColumn.ReadOnly = value;
            }

            /// <summary>
            /// The display text of the cells: the handlers are attached to the grid control, so
            /// each of them runs for the cells of every column.
            /// </summary>
            public event DevExpress.Xpf.Grid.CustomColumnDisplayTextEventHandler CustomColumnDisplayText
            {
                add => this.Grid.gridDataControl1.CustomColumnDisplayText += value;
                remove => this.Grid.gridDataControl1.CustomColumnDisplayText -= value;
            }

            /// <summary>
            /// The field the column shows, described by its name.
            /// </summary>
            public ColumnField Field => new ColumnField(new ColumnFieldDescriptor(this.Name));
        }

        public class ColumnField
        {
            public ColumnField(ColumnFieldDescriptor descriptor)
            {
                this.Descriptor = descriptor;
            }

            public ColumnFieldDescriptor Descriptor { get; }
        }

        public class ColumnFieldDescriptor
        {
            public ColumnFieldDescriptor(string name)
            {
                this.Name = name;
            }

            public string Name { get; }
        }
    }

    /// <summary>
    /// The grid's working part, which its Edit, Refresh and Filter hand on to.
    /// </summary>
    internal interface IInternalControl
    {
        Task<bool> Edit(string guid, EditOptions editOptions);

        Task<bool> Edit(EditOptions editOptions);

        VelrinexGrid.FieldInformation GetFieldInformation(VelrinexGrid.VelrinexGridColumn column);

        Task<List<VelrinexGrid.TableRow>> FilterToRows(string filterText, cFilter filter);

        void ClearRows();

        Task AddRows(List<VelrinexGrid.TableRow> rows);
    }
}
