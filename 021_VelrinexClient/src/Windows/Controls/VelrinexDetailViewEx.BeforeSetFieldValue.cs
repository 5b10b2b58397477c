/*
 * Writes a new value into one field of the detail view's record, with plugin events before and
 * after the write. A plugin that marks the before-event handled cancels the whole step. A uniquely
 * indexed field first empties the connector's server data cache. After the write, the view reloads
 * either the whole object or only the controls bound to that field, and then refreshes the button
 * state of every active control. Any exception puts the old value back and shows the error.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        private async Task AsyncBeforeSetFieldValue(cField field, object value, VelrinexControlField parent)
        {
            // The previous value is kept here so that the catch block can roll the field back.
            object obj = field.Value;
            EventBeforeSetFieldValueInRecord eventBeforeSetFieldValueInRecord = new EventBeforeSetFieldValueInRecord(ConnectorDataTable, field, value);
            await Connector.DoPluginEvent(this, eventBeforeSetFieldValueInRecord, NameLookup.GetString(221434, NameLookup.ResourceSet));
            // If a plugin handles the event, the write, the cache clearing and the after-event are
            // all skipped.
            if (eventBeforeSetFieldValueInRecord.Handled)
            {
                return;
            }
            if (field.UniqueIndexField)
            {
                ClearCache();
            }
            try
            {
                // A true result reloads the whole object. A false result redraws only the controls
                // bound to this field.
                if (await ConnectorDataTable.SetFieldValue(field, value, true))
                {
                    await RefreshObject(false, true);
                }
                else
                {
                    await ReloadFieldAsync(field);
                }
                // Button states are refreshed after either branch, because the field's value may
                // now differ.
                foreach (VelrinexControlField controlField in ActiveControls)
                {
                    controlField.UpdateButtonState();
                }
                EventAfterSetFieldValueInRecord eventAfterSetFieldValueInRecord = new EventAfterSetFieldValueInRecord(Desktop, ConnectorDataTable, field, value);
                await Connector.DoPluginEvent(this, eventAfterSetFieldValueInRecord, NameLookup.GetString(221492, NameLookup.ResourceSet));
            }
            catch (Exception ex)
            {
                field.Value = obj;
                // Clearing Changed keeps the restored value from counting as a pending edit.
                field.Changed = false;
                // A parent control may be absent, so only the field itself is restored in that
                // case.
                if (parent != null)
                {
                    parent.Value = obj;
                }
                ClientMethods.ShowException(this, ex, string.Format(CultureInfo.InvariantCulture, NameLookup.GetString(11786, NameLookup.ResourceSet), field.Name), true, global::Common.Logging.LogLevel.Error, NameLookup.GetString(221548, NameLookup.ResourceSet));
            }
        }

        /// <summary>
        /// A new value in a uniquely indexed field can make the cached lookups of the connector
        /// stale, so its cache is emptied before the value is written.
        /// </summary>
        private void ClearCache()
        {
            ServerDataCacheManager.GetCacheManager(Connector).Clear();
        }

        /// <summary>
        /// Shows the field's value again in the controls bound to it, after the record did not
        /// take a new value.
        /// </summary>
        private Task ReloadFieldAsync(cField field)
        {
            // Controls are matched by field name, so every control showing this field is redrawn,
            // synchronously.
            foreach (VelrinexControlField controlField in ActiveControls)
            {
                if (controlField.Fieldname == field.Name)
                {
                    RefreshField(controlField);
                }
            }
            return Task.CompletedTask;
        }
    }
}
