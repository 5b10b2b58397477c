 /*
  * Builds a name-keyed set of visible fields in three passes: fields matching grid columns, then
  * fields named by sort entries, then the remaining fields fetched for the object. Each pass skips
  * names already present, so the earliest source supplies the field object.
  */
 using System;
 using System.Linq;
 using System.Threading.Tasks;
 
 using DevExpress.Xpf.Grid;
 
 using Velrinex.Database;
 using Velrinex.Types;
 
 namespace Velrinex.Client.Windows.Controls
 {
     public partial class VelrinexGrid
     {
         /// <summary>
         /// Fill the Fields.
         /// </summary>
         /// <returns>Filled Fields.</returns>
         public async Task<cFields> GetFieldsFilled_Async()
         {
             cFields fields = new cFields();
             cFields sourceFields = this.ConnectorDataTable.Fields;
 
             // With no table fields, only the fetched object fields end up in the result.
             if (sourceFields != null)
             {
                 foreach (cField field in this.gridDataControl1.Columns.Cast<GridColumn>().Select(col => sourceFields[col.FieldName]).Where(follow => follow != null && follow.ControlVisible).Where(follow => !fields.ContainsKey(follow.Name)))
                 {
                     fields.Add(field.Name, field);
                 }
 
                 // Sort entries with an empty name are dropped before the lookup.
                 foreach (cField field in this.gridDataControl1.SortInfo.Where(sort => sort != null && !string.IsNullOrEmpty(sort.FieldName)).Select(sort => sourceFields[sort.FieldName]).Where(field => field != null && field.ControlVisible).Where(field => !fields.ContainsKey(field.Name)))
                 {
                     fields.Add(field.Name, field);
                 }
             }
 
             sourceFields = await this.Connector.GetObjectFields(this.ObjectName, false);
 
             // Checking the key first stops Add from meeting a name already taken from columns or
             // sorting.
             foreach (var argument in sourceFields.Where(argument => argument.Value.ControlVisible).Where(argument => !fields.ContainsKey(argument.Key)))
             {
                 fields.Add(argument.Key, argument.Value);
             }
 
             return fields;
         }
     }
 }
