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
	}
}
