/*
 * Opens the settings panel, builds columns from the data table's fields and shows lookup editors
 * when a cell editor opens. The settings panel is shown by the master grid: a detail grid passes
 * the request to its master, which loads the settings of its own detail grid. Column setup first
 * updates one column per visible field and then drops every column not tagged with a field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Net.Mail;

using System.Linq.Expressions;

using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;

using Velrinex.Client.Common.ServerConnector;

using Velrinex.Database;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Windows.Controls.Classes;
using System.Windows.Media.TextFormatting;

using System.Dynamic;
using DevExpress.Xpf.Editors;
using Object = System.Object;
using Velrinex.Client.Common.Utils.Extensions;
using Velrinex.Client.Common.Utils;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, Velrinex.Forms.IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        private async Task showDetailGridSplitter(bool showDetailGrid)
        {
            VelrinexGrid grid = null;

            if (showDetailGrid)
                grid = this.DetailGrid;
            else
                grid = this;

            // A detail grid hands the request to its master, which shows the panel with its detail
            // grid's settings. The grid chosen above is not used on this path.
            if (this.IsGridDetail)
            {
                await this.MasterGrid.showDetailGridSplitter(true);
                return;
            }

            // Settings are loaded before the panel and its splitter become visible.
            await CcSettingsBar.LoadGridSettings(grid);

            this.grdSettings.Visibility = System.Windows.Visibility.Visible;
            this.SettingsGridSplitter.Visibility = System.Windows.Visibility.Visible;
        }

        private async Task setColumnSettings()
        {
            var Fields = this.ConnectorDataTable.Fields.Where(x => x.Value.ControlVisible == true).ToArray();

            foreach (var Field in Fields)
            {
                await this.updateColumn(Field);
            }

            // ToArray takes a snapshot, because removing from Columns while enumerating it would
            // throw.
            foreach (var Column in this.Grid.Columns.Where(x => x.Tag is cField == false).ToArray())
            {
                this.Grid.Columns.Remove(Column);
            }
        }

        /// <summary>
        /// Callers cannot await an async void handler, so any exception is logged here instead of
        /// escaping.
        /// </summary>
        private async void OnShowingEditor(object sender, ShowingEditorEventArgs showingEditorEventArgs)
        {
            try
            {
                await this.showLookUpEditor(showingEditorEventArgs);
            }
            catch (Exception ex)
            {
                this.LogError(ex, method: "OnShowingEditor");
            }
        }
    }
}
