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
		return await contentLoader.LoadDocumentFromZip(false, objectName, guid);
	}



	public async Task<string> ReadDocument(bool openReadonly, string objectName, string guid)
	{
		return await contentLoader.LoadDocumentFromZip(openReadonly, objectName, guid);
	}

	public async Task<string> ReadObjectFile(DocumentManagement.OpenDocumentDownloadType downloadType, bool forceExternalProcess, string objName, string guid)
	{
		return await contentLoader.LoadFile(downloadType, forceExternalProcess, objName, guid);
	}

	/// <summary>
	/// Navigates to the given navigation points
	/// </summary>
	public async Task NavigateToInvoices(string[] navPoints)
	{
		// A new navigator replaces _nav on every call.
		_nav = new AppLinkNavigator(this);

		// Dispatcher.Invoke only starts NavigateTo on the UI thread and returns its Task; awaiting
		// that Task here waits for the whole navigation, not just its synchronous start.
		await Application.Current.Dispatcher.Invoke<Task>(() => _nav.NavigateTo(navPoints));
	}


}
