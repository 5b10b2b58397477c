#nullable disable

using System.Windows;

using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;

using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Windows.Media.Media3D;

using Velrinex;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.ControlsV2;



namespace Velrinex.Client.Windows.Controls
{
	#region DocumentManagement

	public abstract partial class DocumentManagement
	{
		/// <summary>
		/// Download and open the specified document with the given mail addresses
		/// </summary>
		/// <param name="saw"></param>
		/// <param name="filename"></param>
		/// <param name="mailFrom"></param>
		/// <param name="mailTo"></param>
		/// <param name="mailCc"></param>
		/// <param name="mailBcc"></param>
		/// <param name="value"></param>
		/// <param name="compressed"></param>
		/// <returns></returns>
		public static async Task<string> OpenDocumentWithMail(VelrinexDesktop saw, string filename, string mailFrom, string mailTo, string mailCc, string mailBcc, object value, bool compressed)
		{
			// Convenience overload: always uses DownloadAndOpen, passes null for the next argument
			// and false for the last flag, so callers cannot change those values here. To get
			// another download behaviour, use the overload that takes a download type.
			return await OpenDocument(saw, filename, mailFrom, mailTo, mailCc, mailBcc, value, compressed, OpenDocumentDownloadType.DownloadAndOpen, null, false);
		}

		/// <summary>
		/// Open the specified document with the given mail addresses and download type
		/// </summary>
		/// <param name="saw"></param>
		/// <param name="filename"></param>
		/// <param name="mailFrom"></param>
		/// <param name="mailTo"></param>
		/// <param name="mailCc"></param>
		/// <param name="mailBcc"></param>
		/// <param name="value"></param>
		/// <param name="compressed"></param>
		/// <param name="downloadType"></param>
		/// <returns></returns>
		public static async Task<string> OpenDocumentWithMail(VelrinexDesktop saw, string filename, string mailFrom, string mailTo, string mailCc, string mailBcc, object value, bool compressed, OpenDocumentDownloadType downloadType)
		{
			// The caller picks the download type, but the trailing arguments are still fixed to
			// null and false, the same as in the shorter overload. If the defaults of the full
			// routine change, both overloads must be updated so they stay in step.
			return await OpenDocument(saw, filename, mailFrom, mailTo, mailCc, mailBcc, value, compressed, downloadType, null, false);
		}
	}

	#endregion
}
