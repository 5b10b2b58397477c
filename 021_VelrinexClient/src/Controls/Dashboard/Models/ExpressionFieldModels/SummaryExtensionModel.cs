/*
 * Stores a summary-field definition as JSON in one Data.RowData row and mirrors it in a
 * per-connector cache group. The row is identified by the database object GUID, the fixed "ED_1"
 * value and the field name. WriteToDatabase inserts that row, or overwrites its JSON after a Yes
 * confirmation, and then puts this instance into the cache. GetExpressionFieldByName answers from
 * the cache when it can and otherwise loads and deserializes the row.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.Models.ExpressionFieldModels {

    /// <summary>
    /// With opt-in serialization only the members marked JsonProperty go into RowJSON, under short
    /// keys. Renaming a key means existing rows no longer fill that property when deserialized.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SummaryExtensionModel : NotifyPropertyChanged {

        #region === Properties ===

        [JsonProperty("DBG")]
        public string DatabaseObjectGuid {
            get => databaseObjectGuid;
            set { databaseObjectGuid = value; }
        }
        private string databaseObjectGuid;

        [JsonProperty("N")]
        public string FieldName {
            get => fieldName;
            set { fieldName = value; }
        }
        private string fieldName;

        [JsonProperty("CEN")]
        public string Caption {
            get => caption;
            set { caption = value; }
        }
        private string caption;

        [JsonProperty("DT")]
        public FieldSummaryDisplayType DisplayType {
            get => displayType;
            set { displayType = value; }
        }
        private FieldSummaryDisplayType displayType;

        [JsonProperty("E")]
        public string Expression {
            get => expression;
            set { expression = value; }
        }
        private string expression;

        [JsonProperty("SDO")]
        public DatabaseObjectModel SelectedDatabaseObject {
            get => selectedDatabaseObject;
            set { selectedDatabaseObject = value; }
        }
        private DatabaseObjectModel selectedDatabaseObject;

        #endregion

        #region === Constructor ===

        /// <summary>
        /// Deserialization calls this constructor first, so "Summary" stays as the caption only
        /// when the stored JSON has no "CEN" value.
        /// </summary>
        public SummaryExtensionModel() {
            Caption = "Summary";
        }

        #endregion

        #region === Methods ===

        /// <summary>
        /// Returns false only when FieldName is empty, after showing a message. It returns true
        /// otherwise, including when the user answers No to the overwrite prompt.
        /// </summary>
        internal async Task<bool> WriteToDatabase(IServerConnector connector) {
            if (string.IsNullOrEmpty(FieldName)) {
                VelrinexMessageBox.Show(DashboardTexts.ExpressionFieldNameMissing, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                return false;
            }

            ServerConnectorDataTable WriteJsonRow = new(connector, "Data.RowData");

            // The RGUID, RDID "ED_1" and RID triple selects this field's row;
            // GetExpressionFieldByName builds the same filter, so both must change together.
            cFilter JsonFilter = new();
            JsonFilter.Comparisons.Add(new cFilterComparison("RGUID", eFieldComparison.Equal, DatabaseObjectGuid));
            JsonFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "RDID", eFieldComparison.Equal, "ED_1"));
            JsonFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "RID", eFieldComparison.Equal, FieldName));
            await WriteJsonRow.Open(JsonFilter);

            // No row exists for this triple, so a new one is inserted; RPGUID gets the same GUID
            // as RGUID.
            if (WriteJsonRow.Table.Rows.Count == 0) {
                cFields InsertFields = new();
                InsertFields.Add("RGUID").Value = DatabaseObjectGuid;
                InsertFields.Add("RPGUID").Value = DatabaseObjectGuid;
                InsertFields.Add("RID").Value = FieldName;
                InsertFields.Add("RDID").Value = "ED_1";
                InsertFields.Add("RowJSON").Value = JsonConvert.SerializeObject(this);
                await connector.InsertRecord("Data.RowData", InsertFields);
            } else if (VelrinexMessageBox.Show(string.Format(DashboardTexts.ExpressionFieldOverwrite, FieldName), MessageBoxButton.YesNo, MessageBoxImage.Question, null, true) == MessageBoxResult.Yes) {
                // The JSON is built from the current property values before the row is put into
                // edit mode.
                string CurrentJSON = JsonConvert.SerializeObject(this);
                // Edit, SetFieldValue and Update run in that order on the row found by Open,
                // replacing only RowJSON.
                await WriteJsonRow.Edit();
                await WriteJsonRow.SetFieldValue("RowJSON", CurrentJSON);
                await WriteJsonRow.Update();
            }

            // The cache group is keyed by "ExpressionFieldSummaryModel" and the GUID, and the
            // entry inside it by field name. This runs after either branch, so later lookups get
            // this same instance.
            ServerDataCacheManager.GetCacheManager(connector).InsertOrUpdateToDictionaryGroup<string, string, SummaryExtensionModel>("ExpressionFieldSummaryModel", DatabaseObjectGuid, FieldName, this);
            return true;
        }

        public static async Task<SummaryExtensionModel> GetExpressionFieldByName(IServerConnector connector, string name, string databaseObjectGuid) {
            // A cached entry is returned without a database query; a null group or missing name
            // falls through to loading the row.
            ConcurrentDictionary<string, SummaryExtensionModel> CachedFields = ServerDataCacheManager.GetCacheManager(connector).GetDictionaryGroup<string, string, SummaryExtensionModel>("ExpressionFieldSummaryModel", databaseObjectGuid);
            if (CachedFields != null && CachedFields.ContainsKey(name)) return CachedFields[name];

            SummaryExtensionModel ReturnValue = null;
            // === Get Values from Database ===
            ServerConnectorDataTable JsonRow = new(connector, "Data.RowData", new cFieldNames()
            {
                "RowJSON"
            });
            // Same three-part filter as in WriteToDatabase, so a name is found only under the GUID
            // and "ED_1" it was written with.
            cFilter JsonFilter = new();
            JsonFilter.Comparisons.Add(new cFilterComparison("RGUID", eFieldComparison.Equal, databaseObjectGuid));
            JsonFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "RDID", eFieldComparison.Equal, "ED_1"));
            JsonFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "RID", eFieldComparison.Equal, name));

            await JsonRow.Open(JsonFilter);
            if (JsonRow.RowCount > 0) {
                // Only the first matching row is read, and only its RowJSON column was requested.
                ReturnValue = JsonConvert.DeserializeObject<SummaryExtensionModel>(JsonRow.Rows[0]["RowJSON"].ToString());
                // The GUID from the JSON is replaced with the lookup GUID, so the model always
                // points at the object it was found under.
                ReturnValue.DatabaseObjectGuid = databaseObjectGuid;
            } else {
                // Null means no stored row, and callers have to handle it.
                ReturnValue = null;
            }
            return ReturnValue;
        }

        #endregion
    }
}
