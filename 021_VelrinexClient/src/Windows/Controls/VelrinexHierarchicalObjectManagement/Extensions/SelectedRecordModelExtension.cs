/*
 * Opens a detail view for one record. The record type's field names are fetched through the
 * connector, and a generic object is built from the database name, those fields and the model's
 * guid. The desktop then shows that object under the type's singular caption.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Models;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Extensions
{
   public static class SelectedRecordModelExtension
   {
      public static async Task<VelrinexDetailViewEx> CreateControl(this SelectedRecordModel model, IServerConnector connector, VelrinexDesktop desktop, object fromSender, object fromControl)
      {
         // The view's title is the type's caption rather than anything from the record.
         var title = connector.GetDatabaseObjectCaptionSingular(model.SelectedDatabaseName);
         var fields = new cFieldNames();
         var orgfields = await connector.GetObjectFields(model.SelectedDatabaseName, false);
         // Parallel workers add under a lock on fields, so every name is kept, but in scheduling
         // order rather than the connector's order.
         Parallel.ForEach(orgfields.Select((f) => f.Value.Name),(n) => { lock (fields) fields.Add(n); });

         VelrinexObject genericobject = new VelrinexObject(model.SelectedDatabaseName, model.SelectedDatabaseName, model.SelectedDatabaseName, fields, true, model.Guid);

         return await desktop.ShowDetailEx(genericobject, "", "", null, title, true, null, false);
      }

   }
}
