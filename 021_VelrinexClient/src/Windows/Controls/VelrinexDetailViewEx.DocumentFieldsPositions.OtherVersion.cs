/*
 * Rebuilds the detail view's "Properties" group from the current object's fields, adding one
 * control for each field that has a value. The rebuild runs under the busy indicator, and any
 * exception is reported through handleException. The class also loads the rows of a named object
 * whose "_object_position" equals a given position, and passes them on for positioning when any
 * exist.
 */
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDetailViewEx.xaml
    /// </summary>
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        private async Task LoadFieldsAsync()
        {
            LayoutGroup lg = SetRootFieldsAgain(Translate("Properties"), Brushes.Transparent, LayoutGroupView.GroupBox);
            layoutControl.Children.Add(lg);
            // The query is lazy, so each CreateControlFieldAsync call starts only when the loop
            // reaches it. Controls are therefore created one after another and added in field
            // order.
            var ctrlAdd = from f in this.Object.Fields
                          where f.Value != null
                          select CreateControlFieldAsync(f);
            foreach (Task<VelrinexControlField> f in ctrlAdd)
            {
                var c = await f;
                lg.Children.Add(c);
            }

            isDirty = true;
            // Selects the first field only when nothing is active, so an existing selection
            // survives the reload.
            if (this.ActiveField == null)
            {
                this.SelectFirstField();
            }
        }


        /// <summary>
        /// This method is async void, so exceptions cannot reach a caller and must be caught here.
        /// </summary>
        private async void DocumentFieldsChangedAsync()
        {
            try
            {
                await this.BusyIndicator.IsBusy(LoadFieldsAsync, true);
            }
            catch (Exception ex)
            {
                this.handleException(ex, null, true, global::Common.Logging.LogLevel.Error, "Failed to notify property change");
            }
        }

        private async Task reposFromPositionTrigger(string position, string fromObjectName, bool bLast, OrderPositionDesc posDesc)
        {
            cFilter f = new cFilter();
            f.Comparisons.Add(new cFilterComparison("_object_position", eFieldComparison.Equal, position));

            ServerConnectorDataTable fromobjs = new ServerConnectorDataTable(this.Object.Connector, fromObjectName);

            // The filter limits the opened table to rows whose "_object_position" equals the
            // position argument.
            await fromobjs.Open(f, null);

            // With zero matching rows, ObjectPositionify is skipped entirely.
            if (fromobjs.Table.Rows.Count > 0)
            {
                await this.ObjectPositionify(fromObjectName, fromobjs, bLast, posDesc);
            }
        }
    }
}
