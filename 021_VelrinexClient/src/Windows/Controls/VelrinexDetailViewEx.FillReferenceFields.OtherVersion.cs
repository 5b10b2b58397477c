/*
 * Fills the dependent fields shown for a reference field with data from the record it points to.
 * FillFields gathers header names from the custom labels and the active controls, and keeps those
 * that start with the field's name plus the separator. If the reference value is null or DBNull,
 * it clears those fields. Otherwise it loads the matching row by Id through a
 * ServerConnectorDataTable and writes each column back with SetFieldValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;

// ReSharper disable ExplicitCallerInfoArgument

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDetailViewEx.xaml
    /// </summary>
    public partial class VelrinexDetailViewEx : IDatabaseObjectContainer, IDesktopUserControlWithSettings
    {
        public async Task FillFields (cField field)
        {
            var fieldNames = new cFieldNames ();

            var lHeaderNames = new List<string> ();

            if (VelrinexControl.CustomLabels != null)
                foreach (var lCustomLabel in VelrinexControl.CustomLabels)
                {
                    lHeaderNames.Add (lCustomLabel);
                }

            foreach (var controlField in ActiveControls)
            {
                lHeaderNames.Add (controlField.Fieldname);
            }

            // For example, if the field is named Customer, a header of Customer, the separator and
            // then City adds City as a column to fetch.
            foreach (var headerName in lHeaderNames.Where (name => name.StartsWith (field.Name + Constants.FieldSeparator)))
            {
                // The start index skips the field name and one character for the separator.
                var start = field.Name.Length + 1;
                fieldNames.Add (headerName.Substring (start, headerName.Length - start));
            }

            // If no dependent field is on display, there is nothing to clear or load, so the
            // server is not queried.
            if (fieldNames.Count == 0)
                return;

            if (field.Value == null || field.Value == DBNull.Value)
            {
                foreach (var fieldName in fieldNames)
                {
                    await SetFieldValue (field.Name + Constants.FieldSeparator + fieldName, null);
                }

                return;
            }

            // Id is fetched too, so the filter column is part of the table; the loop below skips
            // it.
            fieldNames.Add (Constants.Id);

            var dataTable = new ServerConnectorDataTable (Connector, field.Table, fieldNames);

            var fields = new cFilter ();
            fields.Comparisons.Add (new cFilterComparison (Constants.Id, eFieldComparison.Equal, field.Value));

            await dataTable.Open (fields, null);

            // If no row matches, the dependent fields keep their current values.
            if (dataTable.Table.Rows.Count > 0)
            {
                var dataRow = dataTable.Table.Rows [0];

                foreach (var entry in dataTable.Fields.Where (pair => pair.Key != Constants.Id))
                {
                    await SetFieldValue (field.Name + Constants.FieldSeparator + entry.Key, dataRow [entry.Key]);
                }
            }
        }
    }
}
