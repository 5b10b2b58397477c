using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;

// ReSharper disable LocalizableElement

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid
    {

        /// <summary>
        /// Gets the field names (columns to display in grid).
        /// </summary>
        /// <param name="connector">The server connector.</param>
        /// <param name="fieldNames">The field names known so far.</param>
        /// <param name="objectName">Name of the object.</param>
        /// <returns>Tuple(bool containsCheckBox, cFieldNames fieldNames)</returns>
        private async Task<Tuple<bool, cFieldNames>> GetFieldNamesAsync(IServerConnector connector, cFieldNames fieldNames, string objectName)
        {
            bool containsCheckBox = false;

            if (this.newViewItems == null)
            {
                _ = this.WriteSystemEventAsync(string.Empty);
            }

            // The configured set is tried only when the view has items; with a null view a system
            // event is written and the default set is built.
            if (this.newViewItems?.ItemsCount > 0)
            {
                try
                {
                    fieldNames = cConnectorUtils.GetFieldNames(connector, objectName, this.GetNoOfDetails(), ref this.columnDefinitions);

                    // A non-null result means the configured column set is used; false sends the
                    // code to the default set below.
                    containsCheckBox = fieldNames != null;
                }
                catch (Exception exception)
                {
                    // On failure the exception is logged and the default set is built instead of
                    // leaving the grid without columns.
                    this.SendException(exception, cVelrinexUserHelper.LogToDB);
                    containsCheckBox = false;
                    _ = this.WriteSystemEventAsync(string.Empty);
                }
            }

            if (!containsCheckBox)
            {
                fieldNames = new cFieldNames();

                var fields = await connector.GetObjectFields(objectName, false);

                int num = 0;

                foreach (KeyValuePair<string, cField> keyValuePair in fields.Where(r => r.Value.ControlVisible))
                {
                    ((List<string>)fieldNames).Add(keyValuePair.Key);
                    ++num;
                    // The check runs after the increment, so the default set holds up to 31
                    // visible fields: the 31st is added, num becomes 31 and the loop stops.
                    if (num > 30) break;
                }
            }

            var allFields = await connector.GetObjectFields(objectName, false);

            // Key fields are appended even past that limit, and only if they are not already
            // present, so they never appear twice.
            foreach (KeyValuePair<string, cField> keyValuePair in allFields.Where(r => r.Value.UniqueIndexField))
            {
                if (!fieldNames.Exists(keyValuePair.Key))
                    ((List<string>)fieldNames).Add(keyValuePair.Key);
            }

            // Time records return here, so they never get the image or check column added below.
            if (cStringHelper.Compare(objectName, CoreExtensionObjectNames.eTime))
            {
                return new Tuple<bool, cFieldNames>(containsCheckBox, fieldNames);
            }

            // The image and check columns are added last and only when absent, so a configured set
            // that already holds them keeps its own order.
            if (!fieldNames.Exists(CoreExtensionObjectNames.cFileImageId))
                ((List<string>)fieldNames).Add(CoreExtensionObjectNames.cFileImageId);

            if (!fieldNames.Exists(nameof(ICheckedEntity.cvIsChecked)))
                ((List<string>)fieldNames).Add(nameof(ICheckedEntity.cvIsChecked));

            return new Tuple<bool, cFieldNames>(containsCheckBox, fieldNames);
        }

        /// <summary>
        ///     update a grid entry.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="value">The value.</param>
        /// <param name="listIndex">a specific entry if applicable.</param>
        /// <returns>The local identifier, if applicable.</returns>
        private async Task<string> UpdateAsync(string fieldName, object value, int? listIndex)
        {
            string objectName = this.ObjectName;

            bool valueIsChanged = value !=
                                  this.gridDataControl1.View.GetCellValue(
                                      this.gridDataControl1.View.GetRowHandleByListIndex(listIndex.ToString()), fieldName);

            try
            {
                // An unchanged value returns an empty string without any server call.
                if (!valueIsChanged)
                    return string.Empty;

                var newValue = await this.serverConnector.GetFieldAsync(objectName, fieldName);

                // A missing field, or one without a value, raises onError and returns an empty
                // string, so nothing is saved.
                if (newValue == null)
                {
                    this.WriteButtonEvent(this, string.Empty, VelrinexButtonEvents.onError);
                    return string.Empty;
                }

                if (newValue.Value == null)
                {
                    this.WriteButtonEvent(this, string.Empty, VelrinexButtonEvents.onError);
                    return string.Empty;
                }

                long id;
                // The value is written only when a list id exists; the refresh and save below run
                // either way.
                if (this.HasListId())
                {
                    long.TryParse(this.currentRecord.Id, out id);
                    this.SetFieldValueByObjectIndex(objectName, fieldName, value, id);
                }

                await this.currentRecord.RefreshAsync(false);

                return await newValue.Value.SaveAsync();
            }
            catch (Exception exception)
            {
                // Any failure is reported as a lost server connection and returns an empty string
                // instead of a local id.
                await this.WriteSystemEventAsync(string.Empty, cEventCodeHelper.NoServerConnection);
                this.SendException(exception, cVelrinexUserHelper.LogToDB, cDebugLogSeverity.Error);
                return string.Empty;
            }
        }
    }
}
