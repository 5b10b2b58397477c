using Velrinex.Client.Common.DataLayer;
using Velrinex.Database;

namespace Velrinex.Client.Common.ServerConnector
{
	/// <summary>
	/// Stores data with fields so that the data can be transferred to a server.
	/// </summary>
	public class TableData
	{
		/// <summary>
		/// Data
		/// </summary>
		public IDataTable Table { get; set; }
		/// <summary>
		/// Fields
		/// </summary>
		public cFields Fields { get; set; }
	}
}
