/*
 * Fetches print data for a related table through a server process, and scans the text fields of a
 * loaded table for translate markers. Callers set MainDocumentFilter and MainDocumentObjectName
 * first, because DoServerJob sends both to the server. It sends them along with the requested
 * field list and a JSON filter, then rebuilds the table from the JSON that comes back.
 * LoadVariableValues walks a table's Memo and Text fields and hands any value holding the marker
 * to TranslateTextMarkers, writing the returned text back into the rows.
 */
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Types;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Client.Windows.Basics;
using StringHolders;
using LogLevel = Common.Logging.LogLevel;

namespace Velrinex.DataBinding
{
  public class PrintServerHelper
  {
    private string mainDocumentObjectName;

    /// <summary>
    /// Sent to the server through Convert.ToString, so a null filter becomes an empty string
    /// parameter.
    /// </summary>
    private Database.cFilter mainDocumentFilter = null;

    public Database.cFilter MainDocumentFilter
    {
      get { return mainDocumentFilter; }
      set { mainDocumentFilter = value; }
    }

    public string MainDocumentObjectName
    {
      get { return mainDocumentObjectName; }
      set
      {
        mainDocumentObjectName = value;

      }
    }

    public void LoadVariableValues(IServerConnectorDataTable dt)
    {
      // A null table does nothing, and a table whose Fields is null is skipped as well.
      if (dt == null)
      {
        return;
      }

      IServerConnectorDataTable mainDT = dt;

      if (mainDT.Fields != null)
      {
        foreach (Database.cField mainField in mainDT.Fields.Values)
        {
          for (int i = 0; i < mainDT.RowCount; i++)
          {
            if (mainField.Type == Types.eFieldType.Memo || mainField.Type == Types.eFieldType.Text)
            {
              // Only runs when the value holds the marker and the table has a _GUID field, whose
              // value is passed as the record identifier; the result goes into the field's Value
              // and into that field's column in row i.
              if (mainField.ValueString.IndexOf("#" + Communication.cProperties.MarkerTranslateText + "(") >= 0 && mainDT.Fields.ContainsKey("_GUID"))
              {
                mainField.Value = TranslateTextMarkers(mainField.ValueString, mainDT, mainDT.ObjectName, mainDT.Fields["_GUID"].ValueString);
                mainDT.Rows[i][mainField.Name] = mainField.Value;
              }
            }
          }
        }
      }
    }

    public static string TranslateTextMarkers(string text, IServerConnectorDataTable dt, string mainTableName, string recordGUID)
    {
      var result = text;
      Database.cFieldNames names = dt.FieldNames;
      string propertyToTranslate = string.Empty;
      // Both translatedName and propertyToTranslate live outside the loop, so a value set for one
      // match carries into later matches.
      string translatedName = null;

      var regexText = "#" + Communication.cProperties.MarkerTranslateText + "\\(.*?\\)";
      foreach (Match match in Regex.Matches(text, regexText))
      {
        // Example: if the match text after the marker prefix is "Orders|Name.x)", splitting on '.'
        // gives "Orders|Name", and splitting that on '|' gives table "Orders" and property "Name";
        // without a '|' the whole part is the property and usedTable stays empty.
        var targetProperty = match.Value.Replace("#" + Communication.cProperties.MarkerTranslateText + "(", string.Empty).Split('.');
        string[] propertyparts = targetProperty[0].Split('|');
        var value = string.Empty;
        if (propertyparts.Length > 1)
          value = propertyparts[propertyparts.Length - 1];
        else
          value = propertyparts[0];

        if (names.Where(fi => fi.Trim() == targetProperty[0]).FirstOrDefault() != null)
          translatedName = names.Where(fi => fi.Trim() == value).FirstOrDefault();

        if (translatedName == null)
          propertyToTranslate = value;

        string usedTable = string.Empty;
        if (propertyparts.Length > 1)
          usedTable = propertyparts[0];

        if (propertyToTranslate == string.Empty)
          continue;

        if (dt.Fields.Item(propertyToTranslate) == null)
          continue;

        // The loop stops at the first match whose property exists in dt.Fields and whose table
        // part is empty or equals the table's own ObjectName.
        if (usedTable == string.Empty || usedTable == dt.ObjectName)
          break;
      }

      regexText = "#" + Communication.cProperties.MarkerTranslateText + "\\(.*?\\)";
      foreach (Match match in Regex.Matches(text, regexText))
      {
        // Here ')' is removed as well; ElementAtOrDefault yields null for the second part when the
        // marker holds no '|'.
        var value = match.Value.Replace("#" + Communication.cProperties.MarkerTranslateText + "(", string.Empty).Replace(")", string.Empty);
        var propertyNameToTranslate = value.Split('|')[0];
        var targetProperty = value.Split('|').ElementAtOrDefault(1);
      }

      return result;
    }

    public async Task<IServerConnectorDataTable> DoServerJob(IServerConnector connector, IServerConnectorDataTable cTable, Database.cFieldNames usedcFields, Database.cFilter objectFilter)
    {
      var parameters = new cProcessParameters();
      var cFields = new cFields();
      string fieldNames = string.Empty;
      // Example: fields A and B give the parameter "A;B", and each name is also added to cFields;
      // an empty list sends an empty string.
      foreach (var field in usedcFields)
      {
        if (fieldNames != string.Empty)
          fieldNames += ";";
        fieldNames += field;
        cFields.Add(field);
      }

      parameters.Add(new cProcessParameter { Name = "usedFields", Value = fieldNames });

      string filter = new Json().GetFilterJSONDefinition(connector.ActiveJSONVersion, objectFilter);
      parameters.Add(new cProcessParameter { Name = "mainFilter", Value = filter });

      string documentFilter = Convert.ToString(this.MainDocumentFilter);
      parameters.Add(new cProcessParameter { Name = "mainDocumentFilter", Value = documentFilter });

      string tableName = cTable.ObjectName;
      parameters.Add(new cProcessParameter { Name = "mainDocumentObjectName", Value = this.MainDocumentObjectName });
      parameters.Add(new cProcessParameter { Name = "relatedTableName", Value = tableName });

      try
      {
        var result = await connector.DoObjectProcess("cBase", "deleteUnusedPrintFields", parameters);
        // A null or empty reply returns the table that was passed in, unchanged.
        if (string.IsNullOrEmpty(result))
          return cTable;

        cTable = new ServerConnectorDataTable(connector);
        var jsonElement = new JsonElement(result);
        var fields = await connector.GetObjectFields(tableName, false);

        var tablefields = new cFields();
        // Keeps only the requested fields that the server's field list knows, in the requested
        // order; if none match, the full server field list is used instead.
        foreach (var name in usedcFields.Where(fieldName => fields[fieldName] != null))
        {
          tablefields.Add(name, fields[name]);
        }

        if (tablefields.Count == 0)
          tablefields = await connector.GetObjectFields(tableName, false);

        jsonElement.CreateDataTable(connector.SessionGUID, tableName, tablefields, false);
        cTable.Table = jsonElement.Table;
        cTable.Fields = tablefields;

        if (cTable.RowCount > 0)
        {
          // Each field's Value is loaded from the first row; with no rows the fields stay as
          // GetObjectFields returned them.
          foreach (var column in cTable.Fields)
          {
            column.Value.Value = cTable.Rows[0][column.Key];
          }
        }

        return cTable;
      }
      catch (Exception ex)
      {
        this.LogError(ex, "DoServerJob");
        // IndexOf greater than zero needs "cBase" after the first character, so a message starting
        // with it falls through; the table returned is the new one if the failure came after it
        // was created.
        if (ex.Message.IndexOf("cBase", StringComparison.Ordinal) > 0)
          return cTable;

        // Any other failure is shown to the user and null is returned, so callers must handle a
        // null table.
        ClientMethods.ShowException(this, ex, "PrintServerHelper", false, LogLevel.Error, "DoServerJob");
        return null;
      }
    }
  }
}
