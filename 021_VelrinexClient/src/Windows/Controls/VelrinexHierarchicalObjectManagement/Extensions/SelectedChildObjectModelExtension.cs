using System;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Models;
using Velrinex.Database;
using Velrinex.Types;
using Enu = Velrinex.Client.Common.Utils.VelrinexEnumerables;

namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Extensions
{
   public static class SelectedChildObjectModelExtension
   {
      public static async Task<VelrinexGrid> CreateControl(this SelectedChildObjectModel model, IServerConnector connector, VelrinexDesktop desktop)
      {
         cFilter filter = new cFilter();

         // Only records whose RemoteField equals the parent's RemoteVaue are shown, so the grid
         // lists just this parent's children.
         filter.Comparisons.Add(new cFilterComparison(model.RemoteField, eFieldComparison.Equal, model.RemoteVaue));

         var fields = new cFieldNames();

         // The lock serializes adds from parallel workers, and field names arrive in no fixed
         // order.
         Parallel.ForEach((await connector.GetObjectFields(model.ObjectTypeName, false)).Select((f)=>f.Value.Name),(n)=>{ lock (fields) fields.Add(n); });

         VelrinexObject genericobject = new VelrinexObject(model.ObjectTypeName, model.ObjectTypeName, model.ObjectTypeName, false);

         genericobject.Filter = filter;

         VelrinexGrid control = await desktop.ShowObjectBrowser(genericobject, true, true, null, null, null, false, false, null);
         // New rows in the grid cannot set the link field themselves, so it stays tied to this
         // parent's value.
         control.NonInsertableFieldName = model.RemoteField;
         control.NonInsertableFieldValue = model.RemoteVaue;
         return control;
      }
   }
}
