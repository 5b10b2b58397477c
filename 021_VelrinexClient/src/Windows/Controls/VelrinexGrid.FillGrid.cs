using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using Newtonsoft.Json;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Forms;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using System.Windows.Media.Animation;
using Velrinex.Client.Windows.Controls.Classes;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        /// <summary>
        /// Text-filter overload with defaults: forwards filterText with a null structured filter,
        /// so the shared routine receives exactly one filter form. The caller's element is passed
        /// through unchanged, and this is the only variant that lets the caller set
        /// disableGridListFilterCall.
        /// </summary>
        public async Task fillGrid(
            Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector,
            string objectName,
            cFieldNames fieldNames,
            string filterText,
            GridType gridType = GridType.Normal,
            bool bOpen = false,
            UIElement element = null,
            ServerConnectorDataTable fromRecord = null,
            bool isStartDesktopMenu = false,
            bool disableGridListFilterCall = false)
        {
            // Design, tab header text and variables are passed as null, so the load uses no saved
            // design and no extra variables.
            await this.LoadData(
                connector,
                objectName,
                fieldNames,
                null,
                filterText,
                null,
                gridType,
                fromRecord,
                element,
                null,
                isStartDesktopMenu,
                disableGridListFilterCall,
                null,
                bOpen);
        }

        /// <summary>
        /// Same text-filter load without defaults. The element argument is the extension element
        /// the grid was shown with (ShowObject) instead of being supplied, and
        /// disableGridListFilterCall is always false.
        /// </summary>
        public async Task fillGrid(
            Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector,
            string objectName,
            cFieldNames fieldNames,
            string filterText,
            GridType gridType,
            bool bOpen,
            ServerConnectorDataTable fromRecord,
            bool isStartDesktopMenu)
        {
            // Without an extension element the element passed on is null.
            await this.LoadData(
                connector,
                objectName,
                fieldNames,
                null,
                filterText,
                null,
                gridType,
                fromRecord,
                this.element,
                null,
                isStartDesktopMenu,
                false,
                null,
                bOpen);
        }

        /// <summary>
        /// Private structured-filter overload: filterText is passed as null so the shared routine
        /// works from the cFilter alone. Design, tab header and variables stay null, and
        /// disableGridListFilterCall is false.
        /// </summary>
        private async Task fillGrid(
            Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector,
            string objectName,
            cFieldNames fieldNames,
            Velrinex.Database.cFilter filter,
            GridType gridType = GridType.Normal,
            bool bOpen = false,
            UIElement element = null,
            ServerConnectorDataTable fromRecord = null,
            bool isStartDesktopMenu = false)
        {
            await this.LoadData(
                connector,
                objectName,
                fieldNames,
                filter,
                null,
                null,
                gridType,
                fromRecord,
                element,
                null,
                isStartDesktopMenu,
                false,
                null,
                bOpen);
        }

        /// <summary>
        /// Only public variant that carries a saved design, a tab header text and variables through
        /// to the shared routine. The element is the extension element the grid was shown with, and
        /// disableGridListFilterCall is always false.
        /// </summary>
        public async Task fillGrid(
            Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector,
            string objectName,
            cFieldNames fieldNames,
            Velrinex.Database.cFilter filter,
            GridType gridType,
            bool bOpen,
            ServerConnectorDataTable fromRecord,
            bool isStartDesktopMenu,
            Velrinex.Client.Controls.Dashboard.Models.SettingObjectModel selectedDesign,
            string tabHeaderText,
            Dictionary<string, object> variables)
        {
            // filterText is null here, so the cFilter is the sole filter; without an extension
            // element the element passed on is null.
            await this.LoadData(
                connector,
                objectName,
                fieldNames,
                filter,
                null,
                variables,
                gridType,
                fromRecord,
                this.element,
                tabHeaderText,
                isStartDesktopMenu,
                false,
                selectedDesign,
                bOpen);
        }

    }
}
