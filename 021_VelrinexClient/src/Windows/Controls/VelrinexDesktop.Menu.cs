using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Types;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Windows.Controls;
public partial class VelrinexDesktop : IWpfParent, ISpinningWheelContainer {


	/// <summary>
	/// Always opens editable; the openReadonly flag is fixed to false.
	/// </summary>
	private async Task<string> ReadDocumentFromHistoryOrServer(string objectName, string guid)
	{
		return await contentLoader.OpenDocument(false, objectName, guid);
	}



	public async Task<string> ReadDocument(bool openReadonly, string objectName, string guid)
	{
		return await contentLoader.OpenDocument(openReadonly, objectName, guid);
	}

	public async Task<string> ReadObjectFile(DocumentManagement.OpenDocumentDownloadType downloadType, bool forceExternalProcess, string objName, string guid)
	{
		return await contentLoader.OpenDocument(downloadType, forceExternalProcess, objName, guid);
	}

	/// <summary>
	/// Navigates to the given navigation points
	/// </summary>
	public async Task NavigateToInvoices(string[] navPoints)
	{
		// A new navigator replaces the desktop's app link navigator on every call.
		linkNavigator = new Desktop.AppLinkNavigator(this);

		// Dispatcher.Invoke only starts BuildNavigation on the UI thread and returns its Task; awaiting
		// that Task here waits for the whole navigation, not just its synchronous start.
		await Application.Current.Dispatcher.Invoke<Task>(() => linkNavigator.BuildNavigation(navPoints));
	}


}
