using Velrinex.Client.Common.DataLayer;

namespace Velrinex.Client.Common.DataLayer
{
	public static class IDataRowHelpers
	{
		/// <summary>
		/// Null or missing cell values come back as an empty string, never null.
		/// </summary>
		public static string GetGuid(this IDataRow dataRow)
		{
			string aGUID = dataRow[Constants.GUID_COL]?.ToString();
			aGUID = aGUID ?? string.Empty;
			return aGUID;
		}

		/// <summary>
		/// The value of the named column as text; null comes back as an empty string.
		/// </summary>
		public static string GetString(this IDataRow dataRow, string fieldName)
		{
			return dataRow[fieldName]?.ToString() ?? string.Empty;
		}
	}
}
