/*
 * Routes child database objects and refresh requests to UI elements according to their runtime
 * type. RegisterDatasources walks a name-to-object dictionary and passes each entry to
 * RegisterDatasource, finishing one before starting the next. The public RegisterDatasource hands
 * the object to this view's own IDetailViewDetailControl implementation when it has one, and
 * otherwise to a type switch over property grids, grids, layout groups, control fields and old
 * dashboards. RefreshElement picks a refresh routine with a similar switch, and LoadData and
 * InitializeView forward to the controller's data object.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : System.Windows.Controls.UserControl, IDatabaseObjectContainer, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        /// <summary>
        /// Each dictionary key becomes the default member for its object, and each registration is
        /// awaited before the next one starts.
        /// </summary>
        public async Task RegisterDatasources(Dictionary<string, cChildDatabaseObject> pchild)
        {
            foreach (var item in pchild)
            {
                await RegisterDatasource(item.Value, item.Key);
            }
        }
        /// <summary>
        /// The default here is null, unlike the empty string in the private overloads, so a call
        /// without a member passes null down to them.
        /// </summary>
        public async Task RegisterDatasource(cChildDatabaseObject obj, string pDefaultMember = null)
        {
            // The check is made on this view, not on a child element, so the whole view is
            // registered through one of the two paths.
            if (!(this is IDetailViewDetailControl))
            {
                await RegisterDatasource(this, obj, pDefaultMember);
                return;
            }
            await RegisterDatasource(this as IDetailViewDetailControl, obj, pDefaultMember);
        }

        private async Task RegisterDatasource(IDetailViewDetailControl el, cChildDatabaseObject pObj, string pDefaultMember = "")
        {
            await el.RegisterDatasource(pObj, pDefaultMember);
            return;
        }

        /// <summary>
        /// The first matching type wins, and an element matching none of these types is left
        /// unregistered without any error.
        /// </summary>
        private async Task RegisterDatasource(UIElement el, cChildDatabaseObject pObj, string pDefaultMember = "")
        {
            if (el is VelrinexPropertyGrid)
            {
                await (el as VelrinexPropertyGrid).RegisterDatasource(pObj, pDefaultMember);
                return;
            }

            if (el is VelrinexGrid)
            {
                await (el as VelrinexGrid).RegisterDatasource(pObj, pDefaultMember);
                return;
            }

            if (el is LayoutGroup)
            {
                await (el as LayoutGroup).RegisterDatasource(pObj, pDefaultMember);

                return;
            }

            // A control field is only told the object has loaded, synchronously, and the default
            // member is not used.
            if (el is VelrinexControlField)
            {
                (el as VelrinexControlField).JustLoaded(pObj);

                return;
            }
            if (el is VelrinexDashboardOld)
            {
                await (el as VelrinexDashboardOld).RegisterDatasource(pObj, pDefaultMember);

                return;
            }
            
        }

        /// <summary>
        /// Checks run in a fixed order, so a control field, grid or property grid that also
        /// implements IDetailViewDetailControl gets its type-specific refresh instead; an unmatched
        /// element is skipped.
        /// </summary>
        private async Task RefreshElement(UIElement el)
        {
            if (el is VelrinexControlField)
            {
                RefreshControlField(el as VelrinexControlField);
                return;
            }

            if (el is VelrinexGrid)
            {
                await RefreshGrid(el as VelrinexGrid, true);
                return;
            }

            if (el is VelrinexPropertyGrid)
            {
                await RefreshGrid(el as VelrinexPropertyGrid, true);
                return;
            }

            if (el is IDetailViewDetailControl)
            {
                // The detail control refreshes from this view's ConnectorDataTable, not from a
                // registered object.
                await (el as IDetailViewDetailControl).RefreshDatasource(this.ConnectorDataTable);
                return;
            }

            if (el is VelrinexDashboardOld)
            {
                await (el as VelrinexDashboardOld).Refresh();
                return;
            }

            if (el is LayoutGroup)
            {
                await RefreshLayoutGroup(el as LayoutGroup);
                return;
            }
        }

        private async Task LoadData()
        {
            await this.Controller.Data.Reload();
        }

        private async Task InitializeView()
        {
            await this.Controller.Data.Initialize();
        }
    }
}
