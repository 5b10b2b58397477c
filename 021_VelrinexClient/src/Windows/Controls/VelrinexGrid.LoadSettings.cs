/*
 * Loads the per-user design settings of the grid's database object from the server and applies
 * them to the grid. Both load paths fetch the setting record through the connector, copy the
 * object identifier into the report identifier, restore a saved grid layout from its text, may
 * replace the default filter with a tree's filter condition, then store the record, set the
 * caption, await the report-template lookup and finally build the columns. LoadSettings goes
 * through LoadObjectSettingsAsync with the grid's own connector and object name.
 * LoadFilteredSettingsAsync records the clear-filter flag before going through GetSetting.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IReportUIGrid
    {
        /// <summary>
        /// personenbezogene einstellungen laden
        /// </summary>
        public async Task LoadSettings()
        {
            // Uses the connector and object name already held by the grid, so both must be set
            // before this is awaited.
            await this.LoadObjectSettingsAsync(this.connector, this.objectName);
        }

        /// <summary>
        /// zu diesem datenbankobject die personnebezogenen daten laden
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="objectName"></param>
        /// <param name="bSetFieldNames"></param>
        public async Task GetSetting(IServerConnector connector, string objectName, bool bSetFieldNames)
        {            
            // The request passes the grid's DesignTypeName, so the settings returned are those
            // stored for this design type.
            var data = await connector.GetDatabaseObjectDesignSetting(objectName, true, true, DesignTypeName);
            // bericht ID setzen
            data.reportIdentifier = data.datenbankObjectIdentifier;

            // A null or empty layout string leaves the grid's current layout untouched; otherwise
            // the text is turned into UTF-8 bytes and read back as a layout stream.
            var sLayout = data?.Value;
            if (sLayout != null && sLayout != "")
                this.gridDataControl1.RestoreLayoutFromStream(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(sLayout)));

            // The tree's filter condition replaces the saved default filter only when field names
            // are not being set, the object is a DatabaseTree and the server returned settings
            // data.
            if (!bSetFieldNames && this.databaseObject is DatabaseTree && data.data != null)
            {
                DatabaseTree onTreeElements = (DatabaseTree)this.databaseObject;
                data.data.Filtervorgabe = onTreeElements.Filterbedingung;
            }

            // The template and caption are set before the report templates are fetched and the
            // columns are built, so both of those steps run after the layout and filter are in
            // place.
            this._reportContainerTemplate = data;
            this.ObjectCaption = data.reportName;
            // Reporttemplate vorhanden ?
            await this.GetReportTemplates(); 
            
            // The same flag that controls the filter override above is passed on to column
            // creation.
            this.CreateColumns(bSetFieldNames);
            
        }

        /// <summary>
        /// get field names, default = false
        /// <para>defaultFilter = true</para>
        /// <para>clearFilterIfNoFilterIsSelected = false</para>
        /// </summary>
        /// <param name="bSetFieldNames"></param>
        /// <param name="clearFilterIfNoFilterIsSelected"></param>
        /// <param name="variables"></param>
        /// <param name="doDefaultFilter"></param>
        private async Task LoadFilteredSettingsAsync(bool bSetFieldNames, bool clearFilterIfNoFilterIsSelected, Dictionary<string, object> variables = null, bool doDefaultFilter = true, bool disableGridListFilterCall = false, string filterText = null)
        {
            // The flag is kept in a field rather than passed down, so it stays in effect after
            // this call returns.
            this.clearFilterIfNoFilterIsSelected = clearFilterIfNoFilterIsSelected;
            await this.GetSetting(this.connector, this.objectName, bSetFieldNames);
        }

        /// <summary>
        /// zu diesem datenbankobject die personnebezogenen daten laden
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="objectName"></param>
        private async Task LoadObjectSettingsAsync(IServerConnector connector, string objectName)
        {
            var data = await connector.GetDatabaseObjectDesignSetting(objectName, true, true, DesignTypeName);

            // bericht ID setzen
            data.reportIdentifier = data.datenbankObjectIdentifier;

            var sLayout = data?.Value;
            if (sLayout != null && sLayout != "")
                this.gridDataControl1.RestoreLayoutFromStream(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(sLayout)));

            // Unlike GetSetting, a tree's filter condition always replaces the saved default
            // filter here. The filter condition is applied only when the server returns
            // settings data.
            if (this.databaseObject is DatabaseTree && data.data != null)
            {
                DatabaseTree onTreeElements = (DatabaseTree)this.databaseObject;
                data.data.Filtervorgabe = onTreeElements.Filterbedingung;
            }

            this._reportContainerTemplate = data;
            this.ObjectCaption = data.reportName;
            // Reporttemplate vorhanden ?
            await this.GetReportTemplates();

            // Columns are always built with field-name setting off on this path, matching
            // GetSetting when bSetFieldNames is false.
            this.CreateColumns(false);
        }

        public cFieldNames GetActualFieldNames()
        {
            // The column definitions are passed by reference, so the builder can replace the
            // grid's columnDefinitions field as well as read it.
            return FieldNamesBuilder.Invoke(
                ConnectorAccessor2.Invoke(StaticSelfHolder13.Invoke(this, StaticSelfHolder13.Instance07), ConnectorAccessor2.Getter),
                SingletonHolder563.Invoke(StaticSelfHolder13.Invoke(this, StaticSelfHolder13.Instance07), SingletonHolder563.Slot220),
                SingletonHolder563.Invoke(this, SingletonHolder563.Slot222),
                ref this.columnDefinitions,
                FieldNamesBuilder.Method);
        }
    }
}
