namespace Velrinex.Client.Controls.Dashboard.Models.ExpressionFieldModels
{
	/// <summary>
	/// The table that holds the expression fields, one row per field of a database object.
	/// </summary>
	internal static class CommonTables
	{
		public const string ExpressionFields = "ExpressionFields";
	}

	/// <summary>
	/// The columns an expression field's row is found by.
	/// </summary>
	internal static class CommonFields
	{
		public const string DatabaseObjectGuid_ = "DatabaseObjectGuid";
		public const string ParentGuid          = "ParentGuid";
		public const string Name                = "Name";
		public const string ObjectType          = "ObjectType";
	}

	/// <summary>
	/// The object type written into CommonFields.ObjectType for an expression field's row.
	/// </summary>
	internal static class ObjectTypes
	{
		public const string ExpressionField = "ExpressionField";
	}

	/// <summary>
	/// The column that holds the expression field's settings as JSON.
	/// </summary>
	internal static class eExpressionFields
	{
		public const string Settings = "Settings";
	}
}
