/*
 * Two helpers of the detail view: one deletes the stored default value of the focused field, the
 * other starts loading a desktop object's detail through the hosting desktop. The delete runs as
 * filter, then open, then delete, on a server-side table, and it reports the outcome in a message
 * box. The load builds an action context and hands its loader to the desktop's loading task.
 */
using DevExpress.Utils;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;



namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings
    {
        /// <summary>
        /// Removes the stored default value of the active field.
        /// </summary>
        private async Task DeleteDefaultValueAsync()
        {
            try
            {
                // Only a VelrinexControlField carries a field with a default, so any other active
                // control leaves the method without a message.
                VelrinexControlField controlField = ActiveControl as VelrinexControlField;
                if (controlField is null)
                    return;

                // Prefers the field definition found in this view's own table definition and falls
                // back to the control's field when FindInTable returns null.
                cField field = controlField.Field.FindInTable(ObjectDataTable.TableDef) ?? controlField.Field;
                var filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison("<unreadable-1>", eFieldComparison.Equal, ObjectDataTable.Name));
                filter.Comparisons.Add(new cFilterComparison("<unreadable-2>", eFieldComparison.Equal, field.Name));
                // The third comparison is added only when the table definition has that field, so
                // tables without it are filtered by table and field name alone.
                if (ObjectDataTable.TableDef.ContainsField("<unreadable-3>"))
                    filter.Comparisons.Add(new cFilterComparison("<unreadable-3>", eFieldComparison.Equal, ObjectDataTable.TableDef.GetField("<unreadable-3>").Value));

                ServerConnectorDataTable defaultValues = new ServerConnectorDataTable(Connector, "<unreadable-4>");
                await defaultValues.Open(filter, null);
                // Deletion happens only when the filter matched at least one row, yet the success
                // message below appears either way.
                if (defaultValues.RowCount > 0)
                    await defaultValues.Delete(defaultValues.TableDef.GetField("<unreadable-5>").Value);

                VelrinexMessageBox.Show(Properties.Resources.DefaultValueResetMessage, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }
            catch (Exception ex)
            {
                // Any failure in the lookup, open or delete ends here, and the exception text is
                // appended to the error message.
                ClientLogExtensions.LogError(this, ex, "<unreadable-6>");
                VelrinexMessageBox.Show(Properties.Resources.DefaultValueResetError + ex.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Loads the detail asynchronous.
        /// </summary>
        /// <param name="sender">The desktop.</param>
        private async void LoadDetailAsync(DesktopDoObject e, object sender)
        {
            var context = new DesktopActionContext();
            context.Owner = this;
            context.DataObject = e;

            VelrinexDesktop parent = sender as VelrinexDesktop;

            // Loading proceeds only if the sender is a desktop that still lists this control as
            // opened; otherwise the method returns silently.
            if (parent is { } && parent.OpenedControls.Contains(this))
            {
                try
                {
                    await parent.RunVelrinexLoadingTask(context.LoadDetailAsync, true);
                }
                catch (Exception ex)
                {
                    // Because the method is async void, no caller can observe an exception, so
                    // errors are logged and shown here.
                    ClientLogExtensions.LogError(this, ex, "Error by loading ObjectsDataControl!");
                    VelrinexMessageBox.Show(Properties.Resources.LoadingDataError + ex.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                }
            }
        }
    }
}
