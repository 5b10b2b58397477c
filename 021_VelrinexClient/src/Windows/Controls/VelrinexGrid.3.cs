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

//Tabellenansicht (wird unterscheiden zwischen "vorgeladen" und On-the-Fly)

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : System.Windows.Controls.UserControl, Client.Common.ServerConnector.IDatabaseObjectContainer, IDesktopUserControlWithSettings, Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainer, Client.Windows.Controls.DefaultControls.ITransversableElement, Client.Windows.Controls.DefaultControls.IFocusableElement, Client.Windows.Controls.Classes.IReportUIGrid
    {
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

                // Each call attaches another handler to every column without removing earlier
                // ones, so repeated refreshes stack handlers that all run for each cell.
                column.CustomColumnDisplayText += (t, e) =>
                {

                    decimal number = 0;

                    // A cell that cannot be read as a decimal keeps number at 0, so it shows as a
                    // formatted zero instead of raising during rendering.
                    try
                    {
                        number = this.Value<decimal>(e.RowHandle, e.Column);
                    }
                    catch (Exception h)
                    {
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
}
