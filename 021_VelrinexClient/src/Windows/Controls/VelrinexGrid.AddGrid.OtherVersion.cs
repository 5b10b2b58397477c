/*
 * Opens a grid for a named server object from this control through four overloads, each handing
 * the work to GridFactory.AddGridCore with this grid, the connector, the field names, the filter
 * and GridFactory.AddGridToken. Two overloads take a cFilter and two take filter text, and
 * whichever kind is not given is passed on as null. Overloads without an element argument pass the
 * default element that LocalizationTable gives for this control and the current table.
 */
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DataRow = System.Data.DataRow;
using cFilter = Velrinex.Database.cFilter;
using cFilterComparison = Velrinex.Database.cFilterComparison;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase,
        Velrinex.Forms.IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer,
        ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
    {

        #region AddGrid

        /// <summary>
        /// Only this overload forwards the design, tab header text, variables and drop-down flag;
        /// the others send null, null, null and false for them.
        /// </summary>
        public async Task AddGrid(IServerConnector connector, string objectName, cFieldNames fieldNames, cFilter filter,
          GridType gridType = GridType.Normal, bool bOpen = false, ServerConnectorDataTable? fromRecord = null,
          bool isStartDesktopMenu = false, Velrinex.Client.Controls.Dashboard.Models.SettingObjectModel? selectedDesign = null, string? tabHeaderText = null,
          Dictionary<string, object>? variables = null, bool forDropDownGrid = false)
        {
            // Filter text goes in as null because the filter arrives as a cFilter.
            await GridFactory.AddGridCore(this, connector, objectName, fieldNames, null, filter, gridType, bOpen, LocalizationTable.GetDefaultElement(this, LocalizationTable.Current), fromRecord, isStartDesktopMenu, selectedDesign, tabHeaderText, variables, forDropDownGrid, GridFactory.AddGridToken);
        }

        /// <summary>
        /// With no defaults on gridType, bOpen or element, a call must name all three, which sets
        /// it apart from the overload above.
        /// </summary>
        public async Task AddGrid(IServerConnector connector, string objectName, cFieldNames fieldNames, cFilter filter,
            GridType gridType, bool bOpen, UIElement? element, ServerConnectorDataTable? fromRecord = null,
            bool isStartDesktopMenu = false)
        {
            // The caller's element is used as given, null included, instead of the localization
            // default.
            await GridFactory.AddGridCore(this, connector, objectName, fieldNames, null, filter, gridType, bOpen, element, fromRecord, isStartDesktopMenu, null, null, null, false, GridFactory.AddGridToken);
        }

        /// <summary>
        /// Takes filter text in place of a cFilter, with an optional element that defaults to null.
        /// </summary>
        public async Task AddGrid(IServerConnector connector, string objectName, cFieldNames fieldNames, string filterText,
            GridType gridType = GridType.Normal, bool bOpen = false, UIElement? element = null, ServerConnectorDataTable? fromRecord = null,
            bool isStartDesktopMenu = false)
        {
            // The cFilter slot is null here, so the filter reaches AddGridCore only as text.
            await GridFactory.AddGridCore(this, connector, objectName, fieldNames, filterText, null, gridType, bOpen, element, fromRecord, isStartDesktopMenu, null, null, null, false, GridFactory.AddGridToken);
        }

        /// <summary>
        /// Text-filter twin of the first overload, minus the design, header, variable and drop-down
        /// options.
        /// </summary>
        public async Task AddGrid(IServerConnector connector, string objectName, cFieldNames fieldNames, string filterText,
            GridType gridType, bool bOpen = false, ServerConnectorDataTable? fromRecord = null, bool isStartDesktopMenu = false)
        {

            // Only the element differs from the call above: it comes from LocalizationTable for
            // this control.
            await GridFactory.AddGridCore(this, connector, objectName, fieldNames, filterText, null, gridType, bOpen, LocalizationTable.GetDefaultElement(this, LocalizationTable.Current), fromRecord, isStartDesktopMenu, null, null, null, false, GridFactory.AddGridToken);
        }
        #endregion
    }
}
