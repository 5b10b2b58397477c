/*
 * Stores a dashboard report definition (fields, Lua and SQL text, data source, filter and record
 * limit) as JSON in the CFG_REPORTDEFINITION table. GetReportByName and WriteToDatabase both find
 * the row by the same three-part filter on scope, kind and report name. GetReportByName
 * deserializes the RPD_XML column into a new model, and WriteToDatabase serializes the model back
 * into that column, either updating the matching row or adding one.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Common.Converters;

namespace Velrinex.Client.Controls.Dashboard.Models.ReportModels;

/// <summary>
/// Opt-in serialization means only members marked with JsonProperty go into the stored JSON, under
/// the short keys given there.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class ReportModel
{
    /// <summary>
    /// Every new model starts with the database-object value source and an empty variable list; the
    /// other list properties stay null unless the JSON supplies them.
    /// </summary>
    public ReportModel()
    {
        ValueSource = ListTileSource.DatabaseObject;
        ReportVariables = new List<VariableModel>();
    }

    /// <summary>
    /// Taken from the RPD_ID column on load and never written to the JSON.
    /// </summary>
    [JsonIgnore]
    public string Guid { get; set; }

    [JsonProperty("N")]
    public string Name { get; set; }
    
    [JsonProperty("CDE")]
    public string Caption { get; set; }

    [JsonProperty("OS")]
    public IEnumerable<ReportOutputWrapper> OutputSettings { get; set; }
    
    [JsonProperty("RV")]
    public List<VariableModel> ReportVariables { get; set; }
    
    [JsonProperty("LF")]
    public List<FieldModel> LuaFields { get; set; }

    [JsonProperty("LT")]
    public string LuaText { get; set; }

    [JsonProperty("SQF")]
    public List<FieldModel> SqlFields { get; set; }

    [JsonProperty("ST")]
    public string SqlText { get; set; }

    [JsonProperty("VS")]
    [JsonConverter(typeof(EnumWrapperToJsonConverter<ListTileSourceWrapper, ListTileSource>))]
    public ListTileSourceWrapper ValueSource { get; set; }

    [JsonProperty("FS")]
    public List<TileFieldModel> SelectedDatabaseFields { get; set; }

    [JsonProperty("DO")]
    public DatabaseObjectModel SelectedDatabaseObject { get; set; }

    [JsonProperty("F")]
    [JsonConverter(typeof(CFilterToJsonConverter))]
    public cFilter Filter { get; set; }

    [JsonProperty("MR")]
    public int MaxRecords { get; set; }

    /// <summary>
    /// Returns null when no row matches; otherwise the first matching row is used and its RPD_ID
    /// and the requested name are set on the deserialized model.
    /// </summary>
    public static async Task<ReportModel> GetReportByName(IServerConnector connector, string reportName)
    {
        var outputSettings = new cFieldNames
        {
            "RPD_ID",
            "RPD_XML"
        };
        
        var filter = new cFilter
        {
            Comparisons =
            {
                new cFilterComparison("RPD_SCOPE_FIELD", eFieldComparison.Equal, "RPD_SCOPE_VALUE"),
                new cFilterComparison(eFieldConjunction.NONE, "RPD_KIND_FIELD", eFieldComparison.Equal, "RPD_KIND_VALUE"),
                new cFilterComparison(eFieldConjunction.NONE, "RPD_NAME", eFieldComparison.Equal, reportName)
            }
        };
            
        ServerConnectorDataTable reportData = new ServerConnectorDataTable(connector, "CFG_REPORTDEFINITION", outputSettings);
        
        await reportData.Open(filter); // получили настройки
        
        ReportModel report = null;

        if (reportData.RowCount > 0)
        {
            var jSon = ((string) reportData.Rows[0]["RPD_XML"]);
            report = JsonConvert.DeserializeObject<ReportModel>(jSon);
            report.Guid = (string) reportData.Rows[0]["RPD_ID"]; 
            // The name passed in replaces whatever name the stored JSON held under the N key.
            report.Name = reportName;
        }

        return report;
    }

    /// <summary>
    /// Returns false only when Name is empty; it returns true both after writing and when the user
    /// declines to overwrite, so true does not prove a write happened.
    /// </summary>
    public async Task<bool> WriteToDatabase(IServerConnector connector, bool force = false)
    {
        if (string.IsNullOrEmpty(Name))
        {
            MessageBox.Show("Не задано имя отчета.");
            return false;
        }

        var reportData = new ServerConnectorDataTable(connector, "CFG_REPORTDEFINITION");
        
        // Serialized before the lookup, so the same JSON text is used for both the update and the
        // insert paths.
        var jSon = JsonConvert.SerializeObject(this, Formatting.Indented);

        // Same filter as GetReportByName, so a saved report can be found again by that name.
        var filter = new cFilter
        {
            Comparisons =
            {
                new cFilterComparison("RPD_SCOPE_FIELD", eFieldComparison.Equal, "RPD_SCOPE_VALUE"),
                new cFilterComparison(eFieldConjunction.NONE, "RPD_KIND_FIELD", eFieldComparison.Equal, "RPD_KIND_VALUE"),
                new cFilterComparison(eFieldConjunction.NONE, "RPD_NAME", eFieldComparison.Equal, Name)
            }
        };

        await reportData.Open(filter);

        if (reportData.RowCount != 0)
        {
            // With force set, an existing row is overwritten without asking the user.
            if (!force)
            {
                var result = MessageBox.Show("Данные отчета ранее были сохранены.\n Сохранить текущий вариант?",
                    "Сохранение шаблона отчета", MessageBoxButton.YesNo, MessageBoxImage.Question);
            
                // Any answer other than Yes leaves the stored row unchanged but still reports
                // success.
                if (result != MessageBoxResult.Yes)
                {
                    return true;
                }
            }

            // Edits whichever row Open left current, which is the matching row found by the
            // filter.
            await reportData.Edit();
            await reportData.SetFieldValue("RPD_XML", jSon);
            await reportData.SetFieldValue("RPD_NAME", Name);
            await reportData.Update();

            return true;
        }

        // A new row needs the scope and kind values written explicitly so that the lookup filter
        // will match it later.
        await reportData.AddNew();
        await reportData.SetFieldValue("RPD_SCOPE_FIELD", "RPD_SCOPE_VALUE");
        await reportData.SetFieldValue("RPD_KIND_FIELD", "RPD_KIND_VALUE");
        await reportData.SetFieldValue("RPD_NAME", Name);
        await reportData.SetFieldValue("RPD_XML", jSon);
        await reportData.Update();

        return true;
    }
}
