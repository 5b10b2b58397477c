/*
 * Static document helpers for the DocumentManagement partial class. Opening, uploading and sending
 * forward to broader overloads with fixed extra arguments. A lookup resolves a value through two
 * read-only table reads, where a link field from the first read filters the second.
 */
namespace Velrinex.Client.Windows.Controls
{
	#region Using

	using Velrinex.Client.Common.DataLayer.ServerClasses;
	using Velrinex.Client.Common.ServerConnector;
	using Velrinex.Database;
	using Velrinex.Types;
	using System;
	using System.Threading.Tasks;

	#endregion Using

	public abstract partial class DocumentManagement
	{
		private const string LookupKeyFieldName = "LOOKUP_KEY_FIELD";
		private const string LinkFieldName = "LINK_FIELD";
		private const string LookupObjectName = "LOOKUP_OBJECT";
		private const string LookupResultFieldName = "LOOKUP_RESULT_FIELD";

		public static async Task<string> OpenDocument(IServerConnector connector, VelrinexDesktop saw
			, string objectName, string guid
		)
		{
			return await OpenDocument(connector, saw,
			objectName, guid, OpenDocumentDownloadType.DownloadAndOpen, false);
		}

		/// <summary>
		/// Returns null when no row matches guid, or when the link field is missing or empty.
		/// Otherwise the link value keys a second query on the lookup object.
		/// </summary>
		public static async Task<string> LookupDocumentValue(IServerConnector connector
			, string objectName, string guid)
		{
			ServerConnectorDataTable dataTable = new ServerConnectorDataTable(connector, objectName);
			cFilter filter = new cFilter();
			filter.Comparisons.Add(new cFilterComparison(LookupKeyFieldName, eFieldComparison.Equal, guid));
			// Read-only is set before Open, and the second table follows the same order.
			dataTable.ReadOnly = true;
			await dataTable.Open(filter, null);

			if (dataTable.RowCount > 0)
			{
				cField linkField = dataTable.Fields[LinkFieldName];
				if (linkField != null && linkField.ValueString != string.Empty)
				{
					ServerConnectorDataTable lookupTable = new ServerConnectorDataTable(connector, LookupObjectName);
					// A fresh filter replaces the first so that the guid comparison does not carry
					// into the second query.
					filter = new cFilter();
					filter.Comparisons.Add(new cFilterComparison(LookupKeyFieldName, eFieldComparison.Equal, linkField.Value));
					lookupTable.ReadOnly = true;
					await lookupTable.Open(filter, null);
					return lookupTable.Fields[LookupResultFieldName].Value.ToString();
				}
			}

			return null;
		}

		public static async Task UploadDocument(
			  VelrinexDesktop saw, IServerConnector connector
			, string objectName, string fileName
			, bool compressed)
		{
			// Uploading is a send with an empty box guid.
			await SendDocument(saw, connector,
			objectName, fileName, compressed,
			string.Empty);
		}

		public static async Task SendDocument(
			  VelrinexDesktop saw, IServerConnector connector
			, string objectName, string fileName
			, bool compressed, string boxGuid)
		{
			await SaveDocument(saw, connector, objectName, fileName
			, compressed, boxGuid
			, false, false);
		}
	}
}
