/*
 * Switches the grid to another design, optionally replacing the connector's filter first. If a
 * design is already active and no change is forced, the work goes to DesignController; otherwise
 * column updates are suspended, master-detail state is cleared, and the design is loaded either
 * from the given name and value or by GUID. The field list is then rebuilt from SourceQuery while
 * dragging, or from the server otherwise, before columns or data are refreshed. isApplyingDesign
 * stays set throughout and is cleared in finally.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
   partial class VelrinexGrid
   {
      public async Task ApplyDesignWithFilter(Guid designGUID, string designName, string designValue, cFilter filter, Dictionary<string, object> variables, bool forceChange)
      {
         this.Log(string.Concat("[186334]", ObjectName, "[186402]", designGUID), null, "[186424]");

         CurrentExtensionModels = null;

         if (filter != null)
         {
            ConnectorDataTable.Filter = filter;
         }

         if (!string.IsNullOrEmpty(designName) && !string.IsNullOrEmpty(designValue))
         {
            // Runs only when both name and value are given, and saves the design currently held by
            // Query before it is replaced.
            await SaveCurrentDesignAsync(Query.DesignName, Query.DesignValue, false, false);
         }

         isApplyingDesign = true;
         // Lets finally call EndUpdateColumns only after BeginUpdateColumns has run, since the
         // early return below skips both.
         bool columnsUpdating = false;

         try
         {
            if (HasActiveDesign && !forceChange)
            {
               await DesignController.ApplyDesignAsync(designGUID, designName, designValue);
               return;
            }

            var serverConnector = ConnectorDataTable.Connector;

            BeginUpdateColumns();
            columnsUpdating = true;

            if (hierarchyType == GridHierarchyType.MasterDetail)
            {
               // Expanded rows, their keys and detail grids belong to the old design, so they are
               // cleared before the new one loads.
               CollapseMasterRows();
               ExpandedMasterKeys.Clear();
               ClearDetailGrids();
            }

            if (!string.IsNullOrEmpty(designValue) && !string.IsNullOrEmpty(designName))
            {
               await LoadDesignFromValueAsync(designName, designValue, variables);
            }
            else
            {
               await LoadDesignAsync(designGUID, true, variables);
            }

            if (isDragging)
            {
               ConnectorDataTable.Fields = new cFields();
               ConnectorDataTable.FieldNames = new cFieldNames();

               foreach (KeyValuePair<string, cField> field in SourceQuery.Fields)
               {
                  ConnectorDataTable.FieldNames.Add(field.Key);
                  ConnectorDataTable.Fields.Add(field.Key, field.Value);
               }

               await RefreshColumnsAsync();
            }
            else
            {
               cFieldNames fieldNames = new cFieldNames();
               // Only the second tuple item, the field names, is used.
               fieldNames = (await GetFieldNamesAsync(serverConnector, fieldNames, ConnectorDataTable.ObjectName)).Item2;

               ConnectorDataTable.Fields = null;
               ConnectorDataTable.FieldNames = fieldNames;

               await Refresh(true, string.Empty, true, false);
            }

         }
         finally
         {
            if (columnsUpdating)
            {
               EndUpdateColumns();
            }

            isApplyingDesign = false;
         }
      }
   }
}
