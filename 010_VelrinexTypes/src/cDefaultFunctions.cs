namespace Velrinex.Types
{
    /// <summary>
    /// Contains all default functions Name from Velrinex
    /// </summary>
    public static class cDefaultFunctions
    {
        /// <summary>
        /// Gets or sets the value from expression GUID.
        /// </summary>
        /// <value>
        /// The value from expression GUID.
        /// </value>
        public const string GetValueFromExpressionGUID = "GetValueFromExpressionGUID";

        /// <summary>
        /// Gets or sets the value from expression text.
        /// </summary>
        /// <value>
        /// The value from expression text.
        /// </value>
        public const string GetValueFromExpressionText = "GetValueFromExpressionText";

        /// <summary>
        /// Gets or sets the value from expression boolean.
        /// </summary>
        /// <value>
        /// The value from expression boolean.
        /// </value>
        public const string GetValueFromExpressionBoolean = "GetValueFromExpressionBoolean";

        /// <summary>
        /// Gets or sets the value from expression smallint.
        /// </summary>
        /// <value>
        /// The value from expression smallint.
        /// </value>
        public const string GetValueFromExpressionSmallInt = "GetValueFromExpressionSmallInt";

        /// <summary>
        /// Gets or sets the value from expression integer.
        /// </summary>
        /// <value>
        /// The value from expression integer.
        /// </value>
        public const string GetValueFromExpressionInteger = "GetValueFromExpressionInteger";

        /// <summary>
        /// Gets or sets the value from expression double.
        /// </summary>
        /// <value>
        /// The value from expression double.
        /// </value>
        public const string GetValueFromExpressionDouble = "GetValueFromExpressionDouble";

        /// <summary>
        /// Gets or sets the value from expression date time.
        /// </summary>
        /// <value>
        /// The value from expression date time.
        /// </value>
        public const string GetValueFromExpressionDateTime = "GetValueFromExpressionDateTime";

        /// <summary>
        /// Gets or sets the get double from external method.
        /// </summary>
        /// <value>
        /// The get double from external method.
        /// </value>
        public const string GetDoubleFromExternalMethod = "GetDoubleFromExternalMethod";

        /// <summary>
        /// Gets or sets the get data table object.
        /// </summary>
        /// <value>
        /// The get data table object.
        /// </value>
        public const string GetDataTableObject = "GetDataTableObject";

        /// <summary>
        /// Gets or sets the open data table object.
        /// </summary>
        /// <value>
        /// The open data table object.
        /// </value>
        public const string OpenDataTableObject = "OpenDataTableObject";

        /// <summary>
        /// Gets or sets the open data table object complex.
        /// </summary>
        /// <value>
        /// The open data table object complex.
        /// </value>
        public const string OpenDataTableObjectComplex = "OpenDataTableObjectComplex";

        /// <summary>
        /// Gets or sets the open data table object with filter.
        /// </summary>
        /// <value>
        /// The open data table object with filter.
        /// </value>
        public const string OpenDataTableObjectWithFilter = "OpenDataTableObjectWithFilter";

        /// <summary>
        /// Gets or sets the add filter comparision.
        /// </summary>
        /// <value>
        /// The add filter comparision.
        /// </value>
        public const string AddFilterComparision = "AddFilterComparision";

        /// <summary>
        /// Gets or sets the order by field.
        /// </summary>
        /// <value>
        /// The order by field.
        /// </value>
        public const string AddOrderByField = "AddOrderByField";

        /// <summary>
        /// Gets or sets the console write line.
        /// </summary>
        /// <value>
        /// The console write line.
        /// </value>
        public const string ConsoleWriteLine = "ConsoleWriteLine";

        /// <summary>
        /// Gets or sets the if.
        /// </summary>
        /// <value>
        /// The if.
        /// </value>
        public const string If = "If";

        /// <summary>
        /// Gets or sets the end if.
        /// </summary>
        /// <value>
        /// The end if.
        /// </value>
        public const string EndIf = "EndIf";

        /// <summary>
        /// Gets or sets the add new data table object.
        /// </summary>
        /// <value>
        /// The add new data table object.
        /// </value>
        public const string AddNewDataTableObject = "AddNewDataTableObject";

        /// <summary>
        /// Gets or sets the set field value data table object.
        /// </summary>
        /// <value>
        /// The set field value data table object.
        /// </value>
        public const string SetFieldValueDataTableObject = "SetFieldValueDataTableObject";

        /// <summary>
        /// Gets or sets the update data table object.
        /// </summary>
        /// <value>
        /// The update data table object.
        /// </value>
        public const string UpdateDataTableObject = "UpdateDataTableObject";

        /// <summary>
        /// Gets or sets the edit data table object.
        /// </summary>
        /// <value>
        /// The edit data table object.
        /// </value>
        public const string EditDataTableObject = "EditDataTableObject";

        /// <summary>
        /// Gets or sets the run through table object.
        /// </summary>
        /// <value>
        /// The run through table object.
        /// </value>
        public const string RunThroughTableObject = "RunThroughDataTableObject";

        /// <summary>
        /// Gets or sets the get field value data table object.
        /// </summary>
        /// <value>
        /// The get field value data table object.
        /// </value>
        public const string GetFieldValueDataTableObject = "GetFieldValueDataTableObject";

        /// <summary>
        /// Gets or sets the get field value data table object double.
        /// </summary>
        /// <value>
        /// The get field value data table object double.
        /// </value>
        public const string GetFieldValueDataTableObjectDouble = "GetFieldValueDataTableObjectDouble";

        /// <summary>
        /// Gets or sets the get field value data table object bool.
        /// </summary>
        /// <value>
        /// The get field value data table object bool.
        /// </value>
        public const string GetFieldValueDataTableObjectBool = "GetFieldValueDataTableObjectBool";

        /// <summary>
        /// Gets or sets the get field value data table object GUID.
        /// </summary>
        /// <value>
        /// The get field value data table object GUID.
        /// </value>
        public const string GetFieldValueDataTableObjectGUID = "GetFieldValueDataTableObjectGUID";

        /// <summary>
        /// Gets or sets the get field value data table object text.
        /// </summary>
        /// <value>
        /// The get field value data table object text.
        /// </value>
        public const string GetFieldValueDataTableObjectText = "GetFieldValueDataTableObjectText";

    }
}
