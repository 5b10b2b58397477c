/*
 * Loads settings views for desktop objects by routing several entry points into the seven-argument
 * loadObjectSettings overload. The short overloads supply defaults: empty parent identifiers, not
 * embedded and no design. The named-setting overload first looks up a stored detail-view design in
 * the desktop extension table. It passes that design along only when exactly one match exists.
 */
namespace Velrinex.Client.Windows.Controls
{
    using Velrinex.Client.Common.DataLayer;
    using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Client.Controls.Dashboard.Enumerables;
    using Velrinex.Client.Controls.Dashboard.Models;
    using Velrinex.Client.Windows.Controls.Desktop;
    using Velrinex.Client.Windows.Helpers;
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Velrinex.Types;
    using Velrinex.Database;

    public partial class VelrinexDesktop
    {
        /// <summary>
        /// Opens an object with no parent link, not embedded and without a design, and returns
        /// whatever the full overload produces.
        /// </summary>
        private async Task<object> openWflowsObject(VelrinexObject @object)
        {
            return await loadObjectSettings(@object, string.Empty, string.Empty, null, false, null, false);
        }

        public async Task<object> loadObjectSettings(VelrinexObject @object, bool isEmbedded, SettingObjectModel design)
        {
            return await loadObjectSettings(@object, string.Empty, string.Empty, null, isEmbedded, design, false);
        }

        /// <summary>
        /// Returns null whenever the loaded result is not a VelrinexDetailViewEx, because every
        /// path casts with as.
        /// </summary>
        public async Task<VelrinexDetailViewEx> loadObjectSettings(string settingName, string objectName, string caption, string guid, string parentGuid, string parentGuidFieldName)
        {
            // Form validation runs only when at least one desktop extension is present, and it
            // runs before any lookup or load.
            if (DesktopExtensions.Any())
            {
                ValidateForm();
            }

            // Without a setting name no template lookup is made, and the object opens with no
            // design.
            if (string.IsNullOrEmpty(settingName))
            {
                var tag = await loadObjectSettings(new VelrinexObject(objectName, objectName, caption, true, guid), parentGuid, parentGuidFieldName, this, false, null, false) as VelrinexDetailViewEx;
                return tag;
            }

            var data = new ServerConnectorDataTable(LIB_DatabaseManager.GetDatabase(this), TABLENAME_DESKTOPEXT, new cFieldNames() { VELRINEX_COLUMN_NAME_EXTENSIONSETTING_XML, COLUMN_NAME_EXTENSIONSETTING_USE_TEMPLATE });
            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison(VELRINEX_COLUMN_NAME_EXTENSIONSETTING_NAME, eFieldComparison.Equal, LIB_DatabaseManager.GetDatabase(this).ResolveObjectName(objectName)));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, COLUMN_NAME_EXTENSIONSETTING_TYPE, eFieldComparison.Equal, EXTENSIONSETTING_TYPE_DETAILVIEW));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, COLUMN_NAME_EXTENSIONSETTING_USE_TEMPLATE, eFieldComparison.Equal, settingName));
            await data.Open(filter, null);

            // Only a single match is used. For example, zero rows, or two rows with the same
            // template name, both fall back to opening without a design.
            if (data.Table.Rows.Count == 1)
            {
                var row = data.Table.Rows.ElementAt(0);
                SettingObjectModel design = new SettingObjectModel();
                // The stored XML and template name become the design handed to the load below.
                design.Xml = row[VELRINEX_COLUMN_NAME_EXTENSIONSETTING_XML].ToString();
                design.Name = row[COLUMN_NAME_EXTENSIONSETTING_USE_TEMPLATE].ToString();
                design.Caption = row[COLUMN_NAME_EXTENSIONSETTING_USE_TEMPLATE].ToString();
                design.Type = SettingType.GRID;
                return await loadObjectSettings(new VelrinexObject(objectName, objectName, caption, true, guid), parentGuid, parentGuidFieldName, this, false, design, false) as VelrinexDetailViewEx;
            }
            else
            {
                var tag = await loadObjectSettings(new VelrinexObject(objectName, objectName, caption, true, guid), parentGuid, parentGuidFieldName, this, false, null, false) as VelrinexDetailViewEx;
                return tag;
            }
        }
    }
}
