using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;

namespace Velrinex.Client.Windows.Controls;

/// <summary>
/// Interaction logic for VelrinexDetailView.xaml
/// </summary>
public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDisposable, IDesktopUserControlWithSettings,
    ILuaExtensionContainer
{
    #region methods

    private async Task ApplyControlFieldValue(VelrinexControlField controlField)
    {
        // A field with no dot, such as "Name", is checked and written under "DefaultColumn".
        var columnName = "DefaultColumn";
        var posPoint = controlField.Field.IndexOf('.');
        if (posPoint > -1)
            columnName = controlField.Field.Substring(0, posPoint);

        if (!await DesignerServerConnector.DbDesigner.HasWriteAccess(DesignerServerConnector.CurrentUser, columnName))
            return;

        var text = controlField.Value.ToString().Trim();
        await ReadObject(columnName, text);
        // The first field named after the table part, if there is one, gets the text; for "Orders.Id"
        // that is a field named "Orders". ReadObject has already set the same value on it.
        var shownField = FieldsToShow.FirstOrDefault(a => a.Field == columnName);
        if (shownField != null)
            shownField.Value = text;
    }

    private async Task ReadObject(string fieldName, object value)
    {
        foreach (var controlField in FieldsToShow.Where(a => a.Field.Equals(fieldName)))
        {
            if (controlField.FieldInfo.FieldType
                is not (eFieldType.Object
                or eFieldType.Blind))
            {
                // For field types other than Object and Blind, empty text is stored as null. Once
                // value is null the check no longer matches, so later fields get null too.
                if (value?.ToString() == string.Empty)
                    value = null;
            }

            controlField.Value = value;
            await SetFieldValue(controlField.FieldInfo, value, null);
        }
    }
    #endregion event methods
}
