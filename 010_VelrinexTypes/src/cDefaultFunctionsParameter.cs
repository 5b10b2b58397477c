namespace Velrinex.Types
{
    /// <summary>
    /// Contains all default functions parameter Name from Velrinex
    /// </summary>
    public static class cDefaultFunctionsParameter
    {
        /// <summary>
        /// Gets or sets the expression.
        /// </summary>
        /// <value>
        /// The expression.
        /// </value>
        public const string Expression = "Expression";

        /// <summary>
        /// Gets or sets the return value.
        /// </summary>
        /// <value>
        /// The return value.
        /// </value>
        public const string ReturnValue = "ReturnValue";

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public const string Text = "Text";

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public const string Value = "Value";

        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        /// <value>
        /// The filter.
        /// </value>
        public const string Filter = "Filter";

        /// <summary>
        /// Gets or sets the order by.
        /// </summary>
        /// <value>
        /// The order by.
        /// </value>
        public const string OrderBy = "OrderBy";

        /// <summary>
        /// Gets or sets the ascending.
        /// </summary>
        /// <value>
        /// The ascending.
        /// </value>
        public const string Ascending = "Ascending";

        /// <summary>
        /// Gets or sets the name of the object.
        /// </summary>
        /// <value>
        /// The name of the object.
        /// </value>
        public const string ObjectName = "ObjectName";

        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        /// <value>
        /// The name of the field.
        /// </value>
        public const string FieldName = "FieldName";

        /// <summary>
        /// Gets or sets the comparison.
        /// </summary>
        /// <value>
        /// The comparison.
        /// </value>
        public const string Comparison = "Comparison";

        /// <summary>
        /// Gets or sets the conjunction.
        /// </summary>
        /// <value>
        /// The conjunction.
        /// </value>
        public const string Conjunction = "Conjunction";

        /// <summary>
        /// Gets or sets the comparison value.
        /// </summary>
        /// <value>
        /// The comparison value.
        /// </value>
        public const string ComparisonValue = "ComparisonValue";

        /// <summary>
        /// Gets or sets the data table.
        /// </summary>
        /// <value>
        /// The data table.
        /// </value>
        public const string DataTable = "DataTable";

        /// <summary>
        /// Gets or sets the name of the library.
        /// </summary>
        /// <value>
        /// The name of the library.
        /// </value>
        public const string LibraryName = "LibraryName";

        /// <summary>
        /// Gets or sets the name of the name space.
        /// </summary>
        /// <value>
        /// The name of the name space.
        /// </value>
        public const string NameSpace = "NameSpace";

        /// <summary>
        /// Gets or sets the name of the class.
        /// </summary>
        /// <value>
        /// The name of the class.
        /// </value>
        public const string ClassName = "ClassName";

        /// <summary>
        /// Gets or sets the name of the method.
        /// </summary>
        /// <value>
        /// The name of the method.
        /// </value>
        public const string MethodName = "MethodName";

        /// <summary>
        /// Gets or sets the param count.
        /// </summary>
        /// <value>
        /// The param count.
        /// </value>
        public const string ParamCount = "ParamCount";

        /// <summary>
        /// Gets or sets the param1.
        /// </summary>
        /// <value>
        /// The param1.
        /// </value>
        public const string Param1 = "Param1";

        /// <summary>
        /// Gets or sets the param2.
        /// </summary>
        /// <value>
        /// The param2.
        /// </value>
        public const string Param2 = "Param2";

        /// <summary>
        /// Gets or sets the param3.
        /// </summary>
        /// <value>
        /// The param3.
        /// </value>
        public const string Param3 = "Param3";

        /// <summary>
        /// Gets or sets the param4.
        /// </summary>
        /// <value>
        /// The param4.
        /// </value>
        public const string Param4 = "Param4";

        /// <summary>
        /// Gets or sets the param5.
        /// </summary>
        /// <value>
        /// The param5.
        /// </value>
        public const string Param5 = "Param5";

    }
}
