/*
 * Awaits Slot01.SharedInstance4 and then shows a success message box with only an Ok button.
 */
using System;
using System.Windows;

using Common.Logging;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
	public partial class DashboardSettingsBarViewModel : ModelBase
	{
		private async void UploadNewTemplateAsync()
		{
			try
			{
				await Slot01.SharedInstance4();
				DialogMessageBox.ShowAsync(Loc.SettingsTemplateUploadSuccessful, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
			}
			catch (Exception ex)
			{
				// Any exception from the await or the dialog is logged as an error here, so the
				// success message never appears for a failed call and nothing is rethrown.
				this.LogWithMethodName(ex, ex.Message, isError: true, LogLevel.Error);
			}
		}
	}
}
