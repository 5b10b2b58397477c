/*
 * Stores the parameters of a request to show a database object in this grid's fields, then builds
 * the object's form-type caches through VelrinexGridDBO. Each ShowObject overload hands a
 * synchronous cache builder to Task.Factory.StartNew and awaits that task. Each ShowObjectAsync
 * twin instead awaits the builder's own async variant. Paired overloads differ by filter kind (a
 * cFilter object or filter text), by whether a UIElement is passed, and by which cache routine
 * they call. Fields are assigned before the first await, so members that read them see the new
 * values while caches are still being built. SaveSelectionGridSetting writes the current layout
 * XML back through the data table's connector.
 */
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls;
using Velrinex.Client.Controls.Dashboard.Models;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Threading.Tasks;
using DevExpress.Xpf.Grid;
using DevExpress.Data;

using Velrinex.Client.Windows.Controls.DefaultControls;

using DevExpress.Xpf.Core;
using DevExpress.Xpf;
using System.Windows.Interop;
using System.Windows.Markup;
using DevExpress.XtraRichEdit;
using Microsoft.Win32;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.IO;
using DevExpress.Xpf.Editors;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;
using DevExpress.Xpf.Core.ConditionalFormatting;
using static DevExpress.Xpf.Grid.GridColumn;
using System.Windows.Xps;
using System.Windows.Controls.Ribbon;
using DevExpress.Mvvm;
using System.Windows.Threading;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Xml.Serialization;
using Common.Logging;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using Newtonsoft.Json.Linq;
namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        /// <summary>
        /// Takes a structured cFilter and a host element. Only the filter field is set, so
        /// filterText keeps whatever an earlier filter-text overload stored. The cache build passes
        /// true as an extra argument, which the filter-text overloads with an element omit.
        /// </summary>
        public async Task ShowObject(IServerConnector connector, string objectName, cFieldNames fieldNames, cFilter filter, GridType gridType, bool bOpen, UIElement element, ServerConnectorDataTable fromRecord, bool isStartDesktopMenu)
        {
            this.connector = connector;
            this.objectName = objectName;
            this.fieldNames = fieldNames;
            this.filter = filter;
            this.GridType = gridType;
            this.bOpen = bOpen;
            this.element = element;
            this.FromRecord = fromRecord;
            this.IsStartDesktopMenu = isStartDesktopMenu;

            // The synchronous cache routine is wrapped in a task so the caller can await it, and
            // an exception thrown inside it surfaces at this await.
            await Task.Factory.StartNew(() =>
            {
                VelrinexGridDBO.CreateCachesForFormtype(connector, objectName, gridType, true);
            });
        }

        /// <summary>
        /// Async twin of the overload above, with the same field assignments, but it awaits
        /// CreateCachesForFormtypeAsync directly instead of starting a separate task.
        /// </summary>
        public async Task ShowObjectAsync(IServerConnector connector, string objectName, cFieldNames fieldNames, cFilter filter, GridType gridType, bool bOpen, UIElement element, ServerConnectorDataTable fromRecord, bool isStartDesktopMenu)
        {
            this.connector = connector;
            this.objectName = objectName;
            this.fieldNames = fieldNames;
            this.filter = filter;
            this.GridType = gridType;
            this.bOpen = bOpen;
            this.element = element;
            this.FromRecord = fromRecord;
            this.IsStartDesktopMenu = isStartDesktopMenu;

            await VelrinexGridDBO.CreateCachesForFormtypeAsync(connector, objectName, gridType, true);
        }

        /// <summary>
        /// Filter-text variant with a host element: it sets filterText, leaves the filter object as
        /// it was, and builds caches without the extra true argument.
        /// </summary>
        public async Task ShowObject(IServerConnector connector, string objectName, cFieldNames fieldNames, string filterText, GridType gridType, bool bOpen, UIElement element, ServerConnectorDataTable fromRecord, bool isStartDesktopMenu)
        {
            this.connector = connector;
            this.objectName = objectName;
            this.fieldNames = fieldNames;
            this.filterText = filterText;
            this.GridType = gridType;
            this.bOpen = bOpen;
            this.element = element;
            this.FromRecord = fromRecord;
            this.IsStartDesktopMenu = isStartDesktopMenu;

            await Task.Factory.StartNew(() =>
            {
                VelrinexGridDBO.CreateCachesForFormtype(connector, objectName, gridType);
            });
        }

        /// <summary>
        /// disableGridListFilterCall is stored only by this overload, and the other overloads leave
        /// its current value. When the caller omits the argument, false is written.
        /// </summary>
        public async Task ShowObjectAsync(IServerConnector connector, string objectName, cFieldNames fieldNames, string filterText, GridType gridType, bool bOpen, UIElement element, ServerConnectorDataTable fromRecord, bool isStartDesktopMenu, bool disableGridListFilterCall = false)
        {
            this.connector = connector;
            this.objectName = objectName;
            this.fieldNames = fieldNames;
            this.filterText = filterText;
            this.GridType = gridType;
            this.bOpen = bOpen;
            this.element = element;
            this.FromRecord = fromRecord;
            this.IsStartDesktopMenu = isStartDesktopMenu;
            this.disableGridListFilterCall = disableGridListFilterCall;

            await VelrinexGridDBO.CreateCachesForFormtypeAsync(connector, objectName, gridType);
        }

        /// <summary>
        /// Without a host element the element field is not assigned, so it retains any value from
        /// an earlier call. Caches come from the WhenGridRecord routine rather than the plain
        /// form-type one.
        /// </summary>
        public async Task ShowObject(IServerConnector connector, string objectName, cFieldNames fieldNames, string filterText, GridType gridType, bool bOpen, ServerConnectorDataTable fromRecord, bool isStartDesktopMenu)
        {
            this.connector = connector;
            this.objectName = objectName;
            this.fieldNames = fieldNames;
            this.filterText = filterText;
            this.GridType = gridType;
            this.bOpen = bOpen;
            this.FromRecord = fromRecord;
            this.IsStartDesktopMenu = isStartDesktopMenu;

            await Task.Factory.StartNew(() =>
            {
                VelrinexGridDBO.CreateCachesForFormtypeWhenGridRecord(connector, objectName, gridType);
            });
        }

        /// <summary>
        /// Async counterpart of the element-less filter-text overload, awaiting
        /// CreateCachesForFormtypeWhenGridRecordAsync.
        /// </summary>
        public async Task ShowObjectAsync(IServerConnector connector, string objectName, cFieldNames fieldNames, string filterText, GridType gridType, bool bOpen, ServerConnectorDataTable fromRecord, bool isStartDesktopMenu)
        {
            this.connector = connector;
            this.objectName = objectName;
            this.fieldNames = fieldNames;
            this.filterText = filterText;
            this.GridType = gridType;
            this.bOpen = bOpen;
            this.FromRecord = fromRecord;
            this.IsStartDesktopMenu = isStartDesktopMenu;

            await VelrinexGridDBO.CreateCachesForFormtypeWhenGridRecordAsync(connector, objectName, gridType);
        }

        /// <summary>
        /// Element-less cFilter overload that also carries an optional saved design, tab header
        /// text and a variable dictionary. All three default to null and are stored as given, so
        /// omitting them overwrites earlier values with null. Caches come from the
        /// WhenElementRecordWithProcessIndicator routine.
        /// </summary>
        public async Task ShowObject(IServerConnector connector, string objectName, cFieldNames fieldNames, cFilter filter, GridType gridType, bool bOpen, ServerConnectorDataTable fromRecord, bool isStartDesktopMenu, SettingObjectModel selectedDesign = null, string tabHeaderText = null, Dictionary<string, object> variables = null, bool forDropDownGrid = false)
        {
            this.connector = connector;
            this.objectName = objectName;
            this.fieldNames = fieldNames;
            this.filter = filter;
            this.GridType = gridType;
            this.bOpen = bOpen;
            this.FromRecord = fromRecord;
            this.IsStartDesktopMenu = isStartDesktopMenu;
            this.selectedDesign = selectedDesign;
            this.TabHeaderText = tabHeaderText;
            this.variables = variables;
            // ForDropDownGrid is set only here, because the matching ShowObjectAsync has no such
            // parameter and leaves the property unchanged.
            this.ForDropDownGrid = forDropDownGrid;

            await Task.Factory.StartNew(() =>
            {
                VelrinexGridDBO.CreateCachesForFormtypeWhenElementRecordWithProcessIndicator(connector, objectName, gridType);
            });
        }

        /// <summary>
        /// Same assignments as the overload above except ForDropDownGrid, then it awaits the async
        /// WhenElementRecordWithProcessIndicator routine.
        /// </summary>
        public async Task ShowObjectAsync(IServerConnector connector, string objectName, cFieldNames fieldNames, cFilter filter, GridType gridType, bool bOpen, ServerConnectorDataTable fromRecord, bool isStartDesktopMenu, SettingObjectModel selectedDesign = null, string tabHeaderText = null, Dictionary<string, object> variables = null)
        {
            this.connector = connector;
            this.objectName = objectName;
            this.fieldNames = fieldNames;
            this.filter = filter;
            this.GridType = gridType;
            this.bOpen = bOpen;
            this.FromRecord = fromRecord;
            this.IsStartDesktopMenu = isStartDesktopMenu;
            this.selectedDesign = selectedDesign;
            this.TabHeaderText = tabHeaderText;
            this.variables = variables;

            await VelrinexGridDBO.CreateCachesForFormtypeWhenElementRecordWithProcessIndicatorAsync(connector, objectName, gridType);
        }

        /// <summary>
        /// Stores connector, fields, filter, object name, aggregate fields, query parameters and
        /// the BI object. It leaves GridType, bOpen and the record fields untouched, then builds
        /// caches keyed only by connector and object name.
        /// </summary>
        public async Task ShowObjectBI(VelrinexBIObject biObject, IServerConnector connector, string objectName, string bIObjectName, cFieldNames fieldNames, cFilter filter, cOrderBy orderBy, cAggregateFields aggregateFields, DynamicQueryParameters dynamicQueryParameters)
        {
            this.connector = connector;
            this.fieldNames = fieldNames;
            this.filter = filter;
            this.objectName = objectName;
            this.aggregateFields = aggregateFields;
            this.queryParameters = dynamicQueryParameters;
            this.biObject = biObject;

            await Task.Factory.StartNew(() =>
            {
                VelrinexGridDBO.CreateCachesForFormtypeBI(connector, objectName);
            });
        }

        /// <summary>
        /// Persists the current grid layout as a design setting of the bound object, under either
        /// the key-layout slot or the standard slot.
        /// </summary>
        public void SaveSelectionGridSetting()
        {
            // The connector is taken from the data table rather than from the connector field, so
            // nothing is saved until a data table with a connector is attached.
            ServerConnectorDataTable dataTable = ConnectorDataTable;
            IServerConnector dataConnector = dataTable != null ? dataTable.Connector : null;
            if (dataConnector == null)
            {
                return;
            }

            // When isDataBound is set, the method returns before reading the layout, so nothing is
            // saved and LastSavedLayout stays as it was.
            if (isDataBound)
            {
                return;
            }

            // The layout XML is read once, and the same string is both saved and remembered, so
            // the two stay identical after a successful call.
            string strLayout = GetLayoutXml();
            // Only a Selection grid that reports HasKeyLayout uses the key-layout slot. A
            // Selection grid with HasKeyLayout false, or a grid of any other type, falls back to
            // STANDARD_LAYOUT_SETTINGS_KEY.
            if (currentGridType == GridType.Selection && HasKeyLayout)
            {
                ConnectorDataTable.Connector.SaveDatabaseObjectDesignSetting(ConnectorDataTable.ObjectName, true, true, SelectedFormSetting.KEY_LAYOUT_SETTINGS_KEY, strLayout, string.Empty);
            }
            else
            {
                ConnectorDataTable.Connector.SaveDatabaseObjectDesignSetting(ConnectorDataTable.ObjectName, true, true, SelectedFormSetting.STANDARD_LAYOUT_SETTINGS_KEY, strLayout, string.Empty);
            }

            // LastSavedLayout is updated only after the save call returns, so if
            // SaveDatabaseObjectDesignSetting throws, the previous value is kept.
            LastSavedLayout = strLayout;
        }
    }
}
