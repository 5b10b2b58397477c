/*
 * Stores and restores a pivot-grid design (a name plus a layout string) in a server entity table
 * reached through an IServerConnector. Save looks for a row with the same report GUID, report name
 * and design name. If there is none, Save inserts a record; otherwise it asks the user before
 * overwriting that row's Layout column. The two static loaders filter the same entity and
 * deserialize the Layout column's JSON back into a DesignSetting. Errors are logged, and Save and
 * GetDesignByGuid also show a message box.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Common.Logging;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Windows.Controls.PivotGrid.SettingsBar
{
    /// <summary>
    /// Newtonsoft honors these attributes, so the JSON holds only Name and Layout, and ReportName,
    /// ReportGuid and TypeName come back null after deserialization.
    /// </summary>
    [DataContract]
    public class DesignSetting
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Layout { get; set; }

        [IgnoreDataMember]
        public string ReportName { get; set; }

        [IgnoreDataMember]
        public string ReportGuid { get; set; }

        [IgnoreDataMember]
        public string TypeName { get; internal set; }

        /// <summary>
        /// The design as the design table stores it: the JSON of its data members (Name and Layout).
        /// </summary>
        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        public async Task<bool> Save(IServerConnector connector)
        {
            DesignSetting setting = this;

            try
            {
                // The table is named by joining EntityPrefix and MainEntityPrefix; the loaders
                // below use the same name.
                ServerConnectorDataTable entityData = new ServerConnectorDataTable(connector, connector.EntityPrefix + connector.MainEntityPrefix, (cFieldNames)null);

                cFilter filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison(nameof(Types.T_SYS_Report.GUID), eFieldComparison.Equal, setting.ReportGuid));
                // The report name is compared as a plain value.
                filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, nameof(setting.ReportName), eFieldComparison.Equal, setting.ReportName));
                filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, nameof(setting.Name), eFieldComparison.Equal, setting.Name));

                await entityData.Open(filter, null);

                // No matching row means the design is new and gets inserted rather than edited.
                if (entityData.Rows.Count == 0)
                {
                    // The column stores the whole serialized setting, not the raw layout, so Name
                    // "A" with Layout "X" is stored as {"Name":"A","Layout":"X"}; the loaders'
                    // deserialization restores Layout to "X".
                    string layout = JsonConvert.SerializeObject(setting);

                    cFields fields = new cFields();
                    fields.Add(nameof(Types.T_SYS_Report.GUID)).Value = setting.ReportGuid;
                    fields.Add(nameof(setting.ReportName)).Value = setting.ReportName;
                    fields.Add(nameof(setting.Name)).Value = setting.Name;
                    fields.Add(nameof(setting.Layout)).Value = layout;

                    await connector.InsertRecord(connector.EntityPrefix + connector.MainEntityPrefix, fields);

                    return true;
                }

                // Answering No leaves the row unchanged but still returns true, so callers cannot
                // tell a declined overwrite from a save.
                if (VelrinexMessageBox.Show(string.Format(Properties.Resources.DesignOverwriteQuestion, setting.Name), MessageBoxButton.YesNo, MessageBoxImage.Question, null, true) == MessageBoxResult.Yes)
                {
                    string layout = JsonConvert.SerializeObject(setting);

                    // Edit must come before assigning the field and Update writes it back; only
                    // Layout changes, and the key columns keep their values.
                    await entityData.Edit();
                    entityData.Fields[nameof(setting.Layout)].Value = layout;
                    await entityData.Update();
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any failure while querying, inserting or updating ends here and yields false
                // after logging and a message box.
                Log.Error(setting, ex, "Fehler beim Speichern des Layouts.");
                VelrinexMessageBox.Show(string.Format(Properties.Resources.DesignSaveFailed, ex.Message), MessageBoxButton.OK, MessageBoxImage.Error, null, true);
                return false;
            }
        }

        public static async Task<DesignSetting> GetDesignByGuid(IServerConnector connector, string reportGuid, string designGuid)
        {
            try
            {
                ServerConnectorDataTable entityData = new ServerConnectorDataTable(connector, connector.EntityPrefix + connector.MainEntityPrefix, (cFieldNames)null);

                cFilter filter = new cFilter();
                // The design GUID is compared against the T_SYS_REPORT_GUID column, which is built
                // from the type name in upper case.
                filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, nameof(T_SYS_Report).ToUpper() + "_GUID", eFieldComparison.Equal, designGuid));

                await entityData.Open(filter, null);

                DesignSetting result = null;

                // Exactly one row is required; zero or several matches give null, the same result
                // as an error.
                if (entityData.Rows.Count == 1)
                {
                    result = JsonConvert.DeserializeObject<DesignSetting>(entityData.Rows[0]["Layout"].ToString());
                }

                return result;
            }
            catch (Exception ex)
            {
                Log.Error(typeof(DesignSetting), ex, "Fehler beim Load des Layouts.");
                VelrinexMessageBox.Show(string.Format(Properties.Resources.DesignLoadFailed, ex.Message), MessageBoxButton.OK, MessageBoxImage.Error, null, true);
                return null;
            }
        }

        public static async Task<DesignSetting> GetDefaultDesign(IServerConnector connector, string reportName)
        {
            cFilter filter = new cFilter();
            // Matches only rows whose report GUID equals the GUID the connector resolves for this
            // entity, marked as default and owned by the active user.
            filter.Comparisons.Add(new cFilterComparison(nameof(Types.T_SYS_Report.GUID), eFieldComparison.Equal, connector.GetDatabaseObjectGUID(connector.EntityPrefix + connector.MainEntityPrefix)));
            filter.Comparisons.Add(new cFilterComparison("IS_DEFAULT", eFieldComparison.Equal, "1"));
            filter.Comparisons.Add(new cFilterComparison("USER_GUID", eFieldComparison.Equal, connector.GetActiveUserData().GUID));
            filter.Comparisons.Add(new cFilterComparison(nameof(ReportName), eFieldComparison.Equal, reportName));

            // Only the Layout and ReportName columns are requested, since the result is built from
            // Layout alone.
            cFieldNames fieldNames = new cFieldNames();
            fieldNames.Add("Layout");
            fieldNames.Add(nameof(ReportName));

            ServerConnectorDataTable entityData = new ServerConnectorDataTable(connector, connector.EntityPrefix + connector.MainEntityPrefix, fieldNames);

            // Only Open is guarded here, and a failure is logged without a message box; a bad JSON
            // value in the deserialization below reaches the caller as an exception.
            try
            {
                await entityData.Open(filter, null);
            }
            catch (Exception ex)
            {
                Log.Error(typeof(DesignSetting), ex, "Fehler beim Load des Layouts.");
            }

            DesignSetting result = null;

            if (entityData.Rows.Count > 0)
            {
                // When several default rows match, the last one in row order is used.
                result = JsonConvert.DeserializeObject<DesignSetting>(entityData.Rows[entityData.Rows.Count - 1]["Layout"].ToString());
            }

            return result;
        }
    }
}
