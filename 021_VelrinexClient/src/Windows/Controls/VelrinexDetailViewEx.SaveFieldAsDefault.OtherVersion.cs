/*
 * Saves the current value of the field shown in this detail view as a stored default. It looks for
 * a row in a separate server table keyed by the object name and the field name, plus a third key
 * when the current table has that field. It creates the row if none matches and otherwise edits
 * the one found. The value goes into a column chosen by the field's type, and a message box
 * reports success or the error.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings
{
    private async Task SaveFieldAsDefaultValue()
    {
        try
        {
            // Only content of type VelrinexControlField is handled; anything else returns
            // silently, with no message.
            if (Content is not VelrinexControlField ctrlField)
                return;

            // Prefers the table's own field with the same name, so its current value is used; it
            // falls back to the control's field when that lookup gives null.
            cField field = ConnectorDataTable.Fields.Item(ctrlField.Field.Name) ?? ctrlField.Field;

            cFilter filter = new();
            bool filterByTenant = false;
            filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(91520), eFieldComparison.Equal, ConnectorDataTable.ObjectName));
            filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(15086), eFieldComparison.Equal, field.Name));

            // The extra comparison is added only when the current table has that field.
            // filterByTenant records this so a new row gets the same key value.
            if (ConnectorDataTable.Fields.Exists(NameLookup.Get(81412)))
            {
                filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(81412), eFieldComparison.Equal, ConnectorDataTable.Fields[NameLookup.Get(81412)].Value));
                filterByTenant = true;
            }

            ServerConnectorDataTable dataTable = new(Connector, NameLookup.Get(217466));
            await dataTable.Open(filter, null);

            // When nothing matches, the new row is given the same key values used in the filter,
            // so a later save finds it instead of adding a duplicate.
            if (dataTable.RowCount == 0)
            {
                await dataTable.AddNew();
                dataTable.Fields[NameLookup.Get(91520)].Value = ConnectorDataTable.ObjectName;
                dataTable.Fields[NameLookup.Get(15086)].Value = field.Name;
                if (filterByTenant)
                    dataTable.Fields[NameLookup.Get(81412)].Value = ConnectorDataTable.Fields[NameLookup.Get(81412)].Value;
            }
            else
            {
                await dataTable.Edit();
            }

            var type = field.Type;

            // Each type writes to its own column. Types not listed set no value, but the row is
            // still updated, so a new row is saved with its keys only.
            switch (type)
            {
                case eFieldType.Text:
                case eFieldType.Memo:
                case eFieldType.ENUMSTRING:
                    dataTable.Fields[NameLookup.Get(220948)].Value = field.Value;
                    break;
                case eFieldType.Integer:
                    dataTable.Fields[NameLookup.Get(220984)].Value = field.Value;
                    break;
                case eFieldType.Double:
                    dataTable.Fields[NameLookup.Get(221102)].Value = field.Value;
                    break;
                case eFieldType.DateTime:
                case eFieldType.Date:
                    dataTable.Fields[NameLookup.Get(221020)].Value = field.Value;
                    break;
                case eFieldType.GUID:
                case eFieldType.FileLink:
                    dataTable.Fields[NameLookup.Get(221062)].Value = field.Value;
                    break;
                case eFieldType.Boolean:
                    dataTable.Fields[NameLookup.Get(221146)].Value = field.Value;
                    break;
                case eFieldType.Json:
                    dataTable.Fields[NameLookup.Get(221182)].Value = field.Value;
                    break;
            }

            await dataTable.Update();

            VelrinexMessageBox.Show(MessageTextLookup.DefaultValueSaved, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
        }
        catch (Exception ex)
        {
            // Failures while opening, adding, editing or updating are logged and shown with the
            // exception message. They are not rethrown, so an awaiting caller never sees them.
            this.LogException(ex, NameLookup.Get(221218));
            VelrinexMessageBox.Show(MessageTextLookup.ErrorOccurred + ex.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
        }
    }
}
