/*
 * Two async grid helpers tie row selection to detail loading. One records the loading state,
 * clears the detail name and notifies the selection handler, then loads planner details for the
 * selected row once loading ends. The other opens a named child object of the selected row.
 */
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.DefaultControls;
using System;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using System.Threading.Tasks;
using Velrinex.Client.Common.Utils;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using DateTime = System.DateTime;
using Newtonsoft.Json;
using Exception = System.Exception;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        private async Task IsMVPBindingCorrect(bool value)
        {
            isLoadingData = value;

            // When loading ends (value false), the detail name is cleared before the handler is
            // notified.
            if (!isLoadingData)
                DetailObjectName = string.Empty;

            // The handler is notified on every call, at both the start and the end of loading.
            if (selectionChangedHandler is not null)
            {
                selectionChangedHandler(this, EventArgs.Empty);
            }

            if (value || SelectedItem == null)
                return;

            // Reached only after loading ends while a row is selected.
            await PlannerDetailLoader(SelectedItem.Connector, SelectedItem.ID);
        }

        private async Task OpenDetailDesktop(string detailObjectName, bool open)
        {
            if (SelectedItem == null)
            {
                // With no selected row, the name is kept in recordKey and nothing is loaded.
                recordKey = detailObjectName;
                return;
            }

            var detailObjects = await Desktop.LoadChildObject(SelectedItem.ID);

            // Entries are matched by KeyName; with no match, the Value of the default pair is
            // passed on.
            var detailObject = detailObjects.FirstOrDefault(x => x.Value.KeyName == detailObjectName).Value;

            await OpenChildDatabaseObject(detailObject, open);
        }
    }
}
