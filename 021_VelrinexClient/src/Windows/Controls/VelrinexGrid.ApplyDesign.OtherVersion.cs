/*
 * Decides whether this grid's field is one of the child database objects of the object behind its
 * connector table, and passes a chosen design on to every child grid. Design changes run one child
 * at a time, each awaited before the next begins.
 */
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid :
        UserControl, IDatabaseObjectContainer, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer,
        ITransversableElement, IFocusableElement, IReportUIGrid
    {
        /// <summary>
        /// Returns true only when a connector table exists, its child objects load, and one child
        /// key equals FieldName exactly (case-sensitive); any missing step gives false.
        /// </summary>
        private async Task<bool> localClose()
        {
            if (this.ConnectorDataTable == null)
                return false;

            cChildDatabaseObjects childObjects =
                await this.ConnectorDataTable.Connector.GetObjectChildDatabaseObjects(this.ConnectorDataTable.ObjectName);
            if (childObjects == null)
                return false;

            if ((from a in childObjects select a.Key).ToList().Contains(this.FieldName))
                return true;

            return false;
        }

        public async Task ApplyDesign(string designGUID, string designName, string designValue)
        {
            // The design GUID becomes the selected record key before any child grid is changed.
            this.selectedRecordKey = designGUID;

            foreach (var childGrid in this.childGrids)
            {
                // Each child is prepared before it gets the design and is awaited, so children
                // never change at the same time.
                childGrid.PrepareDesignChange();
                await childGrid.ApplyDesign(designGUID, designName, designValue, true, null, null);
            }
        }
    }
}
