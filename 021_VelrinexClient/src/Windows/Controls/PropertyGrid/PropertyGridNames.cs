namespace Velrinex.Client.Windows.Controls.PropertyGrid
{
    /// <summary>
    /// Column names of the property rows, the option tables and the list-of-values table that
    /// VelrinexPropertiesViewModel and OptionPropertyDescriptor read.
    /// </summary>
    internal static class F
    {
        public const string Fields_Id = "Fields_Id";
        public const string FieldValues_Field = "FieldValues_Field";
        public const string Value = "Value";
        public const string Name = "Name";
        public const string Label = "Label";
        public const string DataType = "DataType";
        public const string Size = "Size";
        public const string GroupValues = "GroupValues";
        public const string Values = "Values";
        public const string Source = "Source";
        public const string SourceTable = "SourceTable";
        public const string SourceField = "SourceField";
        public const string SourceFieldId = "SourceFieldId";
        public const string FieldType = "FieldType";
        public const string TextTranslate = "TextTranslate";
        public const string EnumValues = "EnumValues";
        public const string SourceValue = "SourceValue";
        public const string SourceFixValue = "SourceFixValue";
        public const string FixedValue = "FixedValue";
        public const string Root = "Root";
        public const string Expression = "Expression";
        public const string IsMaster = "IsMaster";
        public const string Column = "Column";
        public const string SourceFieldName = "SourceFieldName";
        public const string SourceFieldLabel = "SourceFieldLabel";
        public const string Parent = "Parent";
        public const string FormView = "FormView";
        public const string Position = "Position";
        public const string DescriptionField = "Description";

        /// <summary>
        /// The property's name followed by its custom text.
        /// </summary>
        public const string CustomNameFormat = "{0} ({1})";

        /// <summary>
        /// Marks a required property's name.
        /// </summary>
        public const string RequiredNameFormat = "{0} *";
    }

    /// <summary>
    /// The editor template names (resource keys looked up by DynamicallyAssignDataEditorsTemplateSelector)
    /// and the display formats of the property editors.
    /// </summary>
    internal static class M
    {
        public const string Int = "IntTemplate";
        public const string Boolean = "BooleanTemplate";
        public const string Double = "DoubleTemplate";
        public const string Number = "NumberTemplate";
        public const string Currency = "CurrencyTemplate";
        public const string Options = "OptionsTemplate";
        public const string OptionsObject = "OptionsObjectTemplate";
        public const string Date = "DateTemplate";
        public const string String = "StringTemplate";
        public const string DateTime = "DateTimeTemplate";
        public const string Color = "ColorTemplate";
        public const string Ribbon = "RibbonTemplate";

        /// <summary>
        /// A double's display format is the prefix, the format held in the option row's Value and the suffix.
        /// </summary>
        public const string DisplayFormatPrefix = "{0:";
        public const string DisplayFormatSuffix = "}";
        public const string DefaultDisplayFormat = "{0:N2}";
    }

    /// <summary>
    /// The data type names a property row holds in its DataType column.
    /// </summary>
    internal static class E
    {
        public const string Int = "Int";
        public const string Boolean = "Boolean";
        public const string Double = "Double";
        public const string Number = "Number";
        public const string Currency = "Currency";
        public const string Options = "Options";
        public const string ListOfValues = "ListOfValues";
        public const string Date = "Date";
        public const string String = "String";
        public const string DateTime = "DateTime";
        public const string Color = "Color";
        public const string Ribbon = "Ribbon";
    }

    /// <summary>
    /// The session value tables and the server process the property grid uses.
    /// </summary>
    internal static class A
    {
        public const string SessionValuesOptions = "SessionValuesOptions";
        public const string SessionValuesFieldValues = "SessionValuesFieldValues";
        public const string SessionValuesListOfValues = "SessionValuesListOfValues";
        public const string PrepareFilter = "PrepareFilter";
    }
}
