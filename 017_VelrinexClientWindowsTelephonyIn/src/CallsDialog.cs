/*
 * Opens the detail view of one record of the PI_TelephonyIntegration_Calls database object. Init
 * must run first: it stores the connector and reads the object's singular caption, which
 * ShowDetailView puts into the object descriptor. Show opens a desktop page, shows the record
 * there and, when a view comes back, sets its active id, focuses it and refreshes it. Failures in
 * Init and Show are logged and not rethrown.
 */
using System;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;

namespace Velrinex.Client.Windows.TelephonyIntegration;

internal class CallsDialog
{
	private IServerConnector _connector;
	private const string DatabaseObjectName = "PI_TelephonyIntegration_Calls";
	private string _caption;

	public void Init(IServerConnector connector)
	{
		try
		{
			_connector = connector;
			_caption = GetCaptionSingular();
		}
		catch (Exception e)
		{
			Log.Error(this, "Fehler bei der Initialisierung", e, nameof(Init));
		}
	}

	private string GetCaptionSingular()
	{
		string captionSingular = string.Empty;
		string captionPlural = string.Empty;
		string groupName = string.Empty;
		string groupCaption = string.Empty;

		// Only the singular caption is used; the other values returned by ref are discarded.
		_connector.GetDatabaseObjectProperties(DatabaseObjectName, ref captionSingular, ref captionPlural, ref groupName,
			ref groupCaption);
		return captionSingular;
	}

	public async Task Show(VelrinexDesktop desktop, string id)
	{
		try
		{
			var retVal = await ShowDetailView(desktop, id);
			if (retVal != null)
			{
				BringToFront(retVal, id);
			}
		}
		catch (Exception e)
		{
			Log.Error(this, "Fehler " + e.Message, e, nameof(Show));
		}
	}

	private async Task<VelrinexDetailViewEx?> ShowDetailView(VelrinexDesktop desktop, string id)
	{
		VelrinexObject newObj =
			new VelrinexObject(DatabaseObjectName, DatabaseObjectName, _caption, true, id)
			{
				Filter = null
			};

		// A null result passes through the cast, and Show then skips BringToFront.
		return (VelrinexDetailViewEx)await (await desktop.OpenDesktopPageAsync("Anruf", null)).ShowDetail(newObj);
	}

	private void BringToFront(VelrinexDetailViewEx view, string id)
	{
		view.ActiveGUID = id;
		view.FromSender = null;
		view.Focus();
		view.Refresh(true, true);
	}
}
