namespace Velrinex.Client.Common.DataLayer
{
	/// <summary>
	/// Column names the data layer reads from every object row.
	/// </summary>
	internal static class Constants
	{
		/// <summary>
		/// The key column of each database object row.
		/// </summary>
		public const string GUID_COL = "GUID";
	}
}
