/*
 * Stores a field value in the connector table's current record, and SetCurrentValueInControl then
 * pushes it to every control field bound to that name. SetEditMode turns an empty guid into null.
 * When EditMode is None, it seeds the field default and calls MhrSelectedChanged first.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore
{
    public virtual async Task<bool> SetEditMode(cField field, string guid, bool setEditMode = true)
    {
        // Looks the field up again by name so that every change lands on the table's own field
        // instance.
        field = ConnectorDataTable.Fields.Item(field.Name);

        if (guid != null && guid.Length == 0)
        {
            guid = null;
        }

        if (setEditMode && EditMode == Velrinex.Types.eDataSetEditMode.None)
        {
            field.DefaultValue = guid;
            if (Content is Control control)
            {
                await MhrSelectedChanged(control);
            }
        }

        // Resets the default after any seeding: null when a guid is set, empty string when
        // cleared; e.g. "" becomes null, giving "".
        field.DefaultValue = guid != null ? null : string.Empty;
        await SetFieldValueInRecord(field, guid, null);
        return true;
    }

    public virtual async Task SetCurrentValueInControl(string fieldName, object value)
    {
        await SetFieldValueInRecord(ConnectorDataTable.Fields.Item(fieldName), value, null);
        // Updates the record first, then each control sharing this field name.
        foreach (var controlField in VelrinexFields.Where(t => t.FieldName == fieldName))
        {
            controlField.SetCurrentValueInControl(value);
        }
    }
}
