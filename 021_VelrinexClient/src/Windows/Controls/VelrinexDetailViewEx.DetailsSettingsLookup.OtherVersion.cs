/*
 * Finds which saved detail-view design applies to a database object by querying the server's
 * design metadata. One routine returns the layout name of the default detail view for an object
 * and record GUID; the other tries the design-name patterns in a fixed priority list and stops at
 * the first match.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer;
using System.Windows;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.PluginAttribute;
using System.Windows.Controls;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Common.ServerConnector.Helpers;
using Velrinex.Database;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Common.Utils;
using Velrinex.Types;
using System.Collections.Concurrent;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Windows.Basics;


namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        private async Task<string?> getDetailsObjectName(IServerConnector connector, string objectName, string guid)
        {
            var dt = await Velrinex.Client.Helper.VelrinexDetailViewHelper.GetDefaultDetailViewWithOrder(connector, objectName, guid, "VelrinexDetailView");
            // The result comes from the first row only; a null table gives null rather than a
            // name.
            return dt?.Rows[0][eMetaFields.DesignLayoutName].ToString();
        }
        /// <summary>
        /// Each pass runs a new server query, so the number of round trips grows with how early a
        /// match is found in the loading order.
        /// </summary>
        private async Task<SettingObjectModel?> getDetailsSettings(string objectName, IServerConnector connector)
        { 
            SettingObjectModel? settingObject = null;
            // Each entry pairs a design name with its comparison, so one entry can match exactly
            // and another by pattern; list order sets the priority.
            var loadingOrder = DefaultDesignLoadingOrder.List;
            for (int index = 0; index < loadingOrder.Length; index++)
            {
                var currentFieldName = loadingOrder[index].Item1;
                var comparison = loadingOrder[index].Item2;
                Velrinex.Client.Common.Logging.Log.Debug(typeof(VelrinexDetailViewEx), $"Searching design '{currentFieldName}' for '{objectName}'.", null, "DetailView");
                var dataTable = new ServerConnectorDataTable(connector, eMetaFields.ObjectName, new cFieldNames { eMetaFields.DesignGuid, eMetaFields.DesignLayoutName, eMetaFields.DesignName });
                var d = new cFilter();
                // The filter keys on the object's GUID rather than its name, and limits results to
                // detail-view designs.
                d.Comparisons.Add(new cFilterComparison(eMetaFields.DesignObjectName, eFieldComparison.Equal, connector.GetDatabaseObjectGUID(objectName)));
                d.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, eMetaFields.DesignType, eFieldComparison.Equal, "VelrinexDetailView"));
                d.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, eMetaFields.DesignName, comparison, currentFieldName));
                await dataTable.Read(d, null);
                if (dataTable.toEx().Rows.Count > 0)
                {
                    settingObject = new SettingObjectModel { DesignName = dataTable?.Rows[0][eMetaFields.DesignName].ToString(), DesignLayoutName = dataTable?.Rows[0][eMetaFields.DesignLayoutName].ToString() };
                    // Stopping here keeps the earliest matching entry in the loading order, even
                    // if later entries would also match.
                    break;
                }
                Velrinex.Client.Common.Logging.Log.Info(typeof(VelrinexDetailViewEx), $"No design '{currentFieldName}' for '{objectName}' found in {eMetaFields.ObjectName}.", null, "DetailView");
            }
            // Null when no entry in the loading order finds a design.
            return settingObject;
        }
    }
}
