/*
 * Builds a grid control that lists one parent's child records. A filter keeps only the records of
 * the selected database whose parent link field equals the parent's guid. A generic object
 * carrying that filter is opened through the desktop's grid display. The returned grid then gets
 * that same field and guid as its non-insertable field pair.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Models;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Extensions
{
   public static class SelectedChildObjectModelExtension
   {
      public static async Task<VelrinexGrid> CreateControl(this SelectedChildObjectModel model, IServerConnector connector, VelrinexDesktop desktop)
      {
         cFilter filter = new cFilter();

         // Only records whose link field equals the parent's guid are shown, so the grid
         // lists just this parent's children.
         filter.Comparisons.Add(new cFilterComparison(model.ParentFieldName, eFieldComparison.Equal, model.ParentGuid));

         var fields = new cFieldNames();

         // Names are added from parallel workers, so each add takes the lock on fields. Their
         // order depends on thread scheduling, not on the order the connector returned.
         Parallel.ForEach((await connector.GetObjectFields(model.SelectedDatabaseName, false)).Select((f)=>f.Value.Name),(n)=>{ lock (fields) fields.Add(n); });

         VelrinexObject genericobject = new VelrinexObject(model.SelectedDatabaseName, model.SelectedDatabaseName, model.SelectedDatabaseName, false);

         genericobject.Filter = filter;

         VelrinexGrid control = await desktop.ShowObjectGridAsync(genericobject, true, true, null, null, null, false, false, null);
         control.NonInsertableFieldName = model.ParentFieldName;
         control.NonInsertableFieldValue = model.ParentGuid;
         return control;
      }
   }
}
