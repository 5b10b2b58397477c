/*
 * Reloads the grid's layout on the UI dispatcher unless the secondary table is being edited, and
 * stops cell editors from opening for read-only or locked fields. ReloadLayout is async void, so
 * it catches and logs its own failures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, DefaultControls.IFocusableElement, IReportUIGrid
    {
        private async void ReloadLayout()
        {
            // A null secondary table does not block the reload; any edit mode other than None
            // skips it.
            if (secondaryDataTable != null &&
                secondaryDataTable.EditMode != eDataSetEditMode.None) return;
            try
            {
                await Dispatcher.InvokeTaskAsync(LoadLayoutAsync, true);
            }
            catch (Exception e)
            {
                // An exception escaping an async void method would not reach the caller, so it is
                // logged here instead.
                logger.LogError(typeof(VelrinexGrid), new ExceptionLogMessage("Exception during layout loading -> ReloadLayout", e));
            }
        }

        private async Task beforeShowEditorAsync(DevExpress.Xpf.Grid.ShowingEditorEventArgsBase showingEditorEventArgs)
        {
            // SingleOrDefault throws if two entries share the column's field name.
            KeyValuePair<string, cField> field = (await
                dbScriptSystem.getChildFieldOfAsync(ConnectorDataTable)).SingleOrDefault(kvp => kvp.Key == showingEditorEventArgs.Column.FieldName);

            // No match yields the default pair, whose Value is null.
            if (field.Equals(default(KeyValuePair<string, cField>)) == false)
            {
                // Either flag cancels the editor; otherwise it opens normally.
                if (field.Value.Is_MXU_READONLY() || field.Value.Is_MXU_LOCKED())
                    showingEditorEventArgs.Cancel = true;
            }
        }
    }
}
