/*
 * Holds the variable name, the compared field name, an optional display field and selected object,
 * and a multi-select flag, describing how a variable's value is applied in a filter. Private
 * setters fix every value at construction.
 */
using Velrinex.Database;

namespace Velrinex.Client.Common.Helpers;

public class FilterVariableWrapper
{
    public string Name { get; private set; }
    public string? FieldName { get; private set; }
    public cField? DisplayField { get; private set; }
    public string? SelectedObject { get; private set; }
    public bool MultiSelect { get; private set; }

    public FilterVariableWrapper(string name, string? fieldName, cField? displayField, string? selectedObject,
        bool multiSelect)
    {
        Name = name;
        FieldName = fieldName;
        DisplayField = displayField;
        SelectedObject = selectedObject;
        MultiSelect = multiSelect;
    }
}
