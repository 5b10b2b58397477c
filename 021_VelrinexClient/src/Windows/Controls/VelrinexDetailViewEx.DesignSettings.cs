/*
 * Loads stored design data for a detail view from the server and handles a few design-mode and
 * session-state buttons. Every static loader goes through FetchObjectDataTableAsync, which runs
 * LoadDesign.sql with objectName, objectType and objectGuid parameters and returns the opened
 * table. Each loader then reads the CustomDesign bytes from the first row, decodes them as UTF-8,
 * and either returns the text or parses it into a SettingObjectModel. The parsing loaders fall
 * back to a new SettingObjectModel when no row comes back or parsing yields null, and the ones
 * wrapped in try/catch also log any exception and return that same default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Types;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Utility;
using Newtonsoft.Json;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDetailViewEx.xaml
    /// </summary>
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {

        #region SettingsHandling

        #endregion
       #region DesignSettingsHandling

        private async void SettingsEnabledChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public async Task ShowSettings()
        {
            // Setting the property is the whole method; nothing is awaited, so the returned task
            // is already complete when the caller gets it.
            this.SettingsEnabled = true;
        }

        private void UpdateDesignModeRibbon(object? sender, DependencyPropertyChangedEventArgs e)
        {

            // Exits early while this slot yields null, so the dock lookup and update below run
            // only once that value is present.
            if (StateHolder24.anLZAN2gR(StateHolder24.Holder24Slot01) == null)
                return;
            var designDock = StaticSelfHolder38.anLZAN2gR(this, StaticSelfHolder38.Instance01);
            // A null dock means there is nothing to update, so the handler stops without error.
            if (designDock == null)
                return;

            SingletonHolder042.anLZAN2gR(designDock, SingletonHolder042.Instance15);
        }
      
       
        #endregion

        #region event handling

        private void ApplySessionStateClicked(object sender, RoutedEventArgs e)
        {
            // Stores the value read from SessionToken into the same StateHolder532 slot that the
            // reset handler below clears with null.
            StateHolder532.anLZAN2gR(SessionToken.anLZAN2gR(SessionToken.Slot02), StateHolder532.T1LZkNGIQjQ);
        }

        private void ResetSessionStateClicked(object sender, RoutedEventArgs e)
        {
            StateHolder532.anLZAN2gR(null, StateHolder532.T1LZkNGIQjQ);
        }

        private async void SwitchToDesignModeClicked(object sender, RoutedEventArgs e)
        {
            // As an async void event handler, any exception from SetDesignMode surfaces on the
            // dispatcher rather than being returned to the button that raised it.
            await this.SetDesignMode(true);
        }



        #endregion

        #region field handling

       
        #endregion

        #region child object handling

        private async  void ChildObjectsListBoxMouseDoubleClicked(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
           

        }

       

        #endregion


      
        #region save

        private async void SaveClicked(object sender, RoutedEventArgs e)
        {


        }

        #endregion

        #region menu operations

        private void SetAsDefaultDesignClicked(object sender, RoutedEventArgs e)
        {
            // Both message boxes use the same call shape and differ only in the CommandBinder
            // entry that supplies the text, so the user gets one box on success and the other if
            // the SchemaReader call or the first box throws.
            try
            {


                SchemaReader.anLZAN2gR(this, false, false, SchemaReader.Backup);
                MessageBoxService.anLZAN2gR(CommandBinder.anLZAN2gR(CommandBinder.Instance2), DevExpress.Xpf.Core.DialogButtons.Ok, null,
                    MessageBoxImage.None, null, null, null, null, null, false, MessageBoxService.GNnGvy6QLC);


            }

            catch (Exception)
            {
                MessageBoxService.anLZAN2gR(CommandBinder.anLZAN2gR(CommandBinder.Instance3), DevExpress.Xpf.Core.DialogButtons.Ok, null,
                    MessageBoxImage.None, null, null, null, null, null, false, MessageBoxService.GNnGvy6QLC);

            }

        }




        private static async Task<ServerConnectorDataTable> FetchObjectDataTableAsync(IServerConnector connector, string objectName, string guid, string typeName="FormularV2")
        {
            // The dictionary keys become the query parameter names. For example, a call with
            // objectName "X" and guid "G" sends objectType "FormularV2" unless a caller overrides
            // typeName.
            var parameters =
                new Dictionary<string, object>
                {
                    ["objectName"] = objectName,
                    ["objectType"] = typeName,
                    ["objectGuid"] = guid
                };

            var queryParameters = new DynamicQueryParameters();
            queryParameters.AddRange(parameters.Select(p => new DynamicQueryParameter { Name = p.Key, Value = p.Value }));
            var retVal = new ServerConnectorDataTable(connector);
            // The table is returned only after OpenSQL completes, so callers can read RowCount and
            // Rows straight away.
            await retVal.OpenSQL("LoadDesign.sql", queryParameters);
            return retVal;
        }

        public static async Task<string> LoadDesignFromDatabase(IServerConnector connector, string objectName, string guid)
        {
            var retVal = await FetchObjectDataTableAsync(connector, objectName, guid);
            // No row yields an empty string; when several rows match, only the first is used.
            if (retVal.RowCount <= 0) return "";
            var bytes = (byte[])retVal.Rows[0]["CustomDesign"];
            
            return Encoding.UTF8.GetString(bytes);
        }
      
        public static async Task<SettingObjectModel> LoadDesignSettingObjectFromDatabase(IServerConnector connector, string objectName, string guid)
        {
            // Any failure from the query, the byte cast or the JSON parse is logged below and
            // turned into a default model instead of reaching the caller.
            try
            {
                var retVal = await FetchObjectDataTableAsync(connector, objectName, guid);
                if (retVal.RowCount <= 0) return new SettingObjectModel();
                var bytes = (byte[])retVal.Rows[0]["CustomDesign"];
                var myString = Encoding.UTF8.GetString(bytes);
                var settings = JsonHelper.aaaZJSui74Rvfys8L6d<SettingObjectModel>(myString);
                return settings ?? new SettingObjectModel();
            }
            catch (Exception e)
            {
                LogFactory.AA2LCF7tEd().Error(StaticSelfHolder38.anLZAN2gR(StaticSelfHolder38.ZFKZJ6Cx19u), e);
                return new SettingObjectModel();
            }
        }

        /// <summary>
        /// Awaits the same fetch and decodes the same column as LoadDesignFromDatabase, so both
        /// return the same text for the same arguments.
        /// </summary>
        public static async Task<string> LoadDesignFromDatabaseAsync(IServerConnector connector, string objectName, string guid)
        {
            var retVal = await FetchObjectDataTableAsync(connector, objectName, guid);
            if (retVal.RowCount <= 0) return "";
            var bytes = (byte[])retVal.Rows[0]["CustomDesign"];
            
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// Unlike LoadDesignSettingObjectFromDatabase there is no try/catch here, so errors from
        /// the query or the parse propagate to the caller's await.
        /// </summary>
        public static async Task<SettingObjectModel> LoadDesignSettingObjectFromDatabaseAsync(IServerConnector connector, string objectName, string guid)
        {
            var retVal = await FetchObjectDataTableAsync(connector, objectName, guid);
            if (retVal.RowCount <= 0) return new SettingObjectModel();
            var bytes = (byte[])retVal.Rows[0]["CustomDesign"];
            
            var myString = Encoding.UTF8.GetString(bytes);
            var settings = JsonHelper.aaaZJSui74Rvfys8L6d<SettingObjectModel>(myString);
            return settings ?? new SettingObjectModel();
        }
        public async Task ShowDesignNameAsync()
        {

          
        }
        public static async Task<SettingObjectModel> LoadDefaultDesign(IServerConnector connector, string objectName)
        {
            try
            {
                // The default design is looked up with an empty guid and object type "DetailView4"
                // rather than the "FormularV2" default used by the other loaders.
                var retVal = await FetchObjectDataTableAsync(connector, objectName, string.Empty, typeName:"DetailView4");
                if (retVal.RowCount <= 0) return new SettingObjectModel();
                var bytes = (byte[])retVal.Rows[0]["CustomDesign"];
                var myString = Encoding.UTF8.GetString(bytes);
                var settings = JsonHelper.aaaZJSui74Rvfys8L6d<SettingObjectModel>(myString);
                return settings ?? new SettingObjectModel();
            }
            catch (Exception e)
            {
                // The log message comes from the same StaticSelfHolder38 entry used by
                // LoadDesignSettingObjectFromDatabase, so failures in both loaders log identical
                // text.
                LogFactory.AA2LCF7tEd().Error(StaticSelfHolder38.anLZAN2gR(StaticSelfHolder38.ZFKZJ6Cx19u), e);
                return new SettingObjectModel();
            }
        }

        #endregion

        #region lua handling

        public async void AddNewDesktopExtensionClicked(object sender, RoutedEventArgs eventArgs)
        {
           
        }
        #endregion

       
    }
}
