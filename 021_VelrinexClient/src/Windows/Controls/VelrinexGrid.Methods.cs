/*
 * Builds the field names a grid shows for a server object and reports whether they came from the
 * grid's own column definitions. Column definitions are used when present; otherwise the
 * connector's visible fields fill the list. Unique-index fields are then appended, and for all but
 * one object name an image id and a checked-state field follow.
 */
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

            if (this.columnDefinitions == null)
            {
                // The event write is started without awaiting it, so the field lookup continues at
                // once.
                _ = this.WriteSystemEventAsync(string.Empty);
            }

            if (this.columnDefinitions?.Count > 0)
            {
                try
                {
                    fieldNames = this.GetActualFieldNames();

                    // A null result leaves the flag false, which sends the method to the connector
                    // fallback below.
                    containsCheckBox = fieldNames != null;
                }
                catch (Exception exception)
                {
                    this.LogError(exception, LogCategory);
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
                    // The count is checked after each add, so at most 31 visible fields are taken:
                    // the 31st add brings num to 31 and ends the loop.
                    if (num > 30) break;
                }
            }

            // Fields are fetched again here so unique-index fields are added on both paths,
            // whether the names came from columns or from the fallback.
            var allFields = await connector.GetObjectFields(objectName, false);

            foreach (KeyValuePair<string, cField> keyValuePair in allFields.Where(r => r.Value.UniqueIndexField))
            {
                if (!fieldNames.Exists(keyValuePair.Key))
                    ((List<string>)fieldNames).Add(keyValuePair.Key);
            }

            // For this object the list is returned without the two fields appended below.
            if (string.Equals(objectName, CoreExtensionObjectNames.eTime))
            {
                return new Tuple<bool, cFieldNames>(containsCheckBox, fieldNames);
            }

            if (!fieldNames.Exists(CoreExtensionObjectNames.cFileImageId))
                ((List<string>)fieldNames).Add(CoreExtensionObjectNames.cFileImageId);

            if (!fieldNames.Exists(nameof(ICheckedEntity.cvIsChecked)))
                ((List<string>)fieldNames).Add(nameof(ICheckedEntity.cvIsChecked));

            return new Tuple<bool, cFieldNames>(containsCheckBox, fieldNames);
        }
    }
}
