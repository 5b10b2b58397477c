using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : IDatabaseObjectContainer, IDesktopUserControlWithSettings
{
	public void Reset()
	{
		lastRecordId = null;
	}

	private void VelrinexDetailView_LoadedAll(object sender, RoutedEventArgs e)
	{
		if (currentField == null)
		{
			return;
		}
		try
		{
			currentField.Focus();
		}
		catch (Exception ex)
		{
			ClientLogExtensions.LogError(this, ex, "VelrinexDetailView_LoadedAll");
		}
	}

	private void MyTextBox_Loaded(object sender, RoutedEventArgs e)
	{
		if (currentField == null)
		{
			return;
		}
		try
		{
			// Focus moves to the first element only while it has no content yet.
			if (currentField.Content == null)
			{
				currentField.Focus();
			}
		}
		catch (Exception ex)
		{
			ClientLogExtensions.LogError(this, ex, "MyTextBox_Loaded");
		}
	}

	private static void CopyBindingValue(object sender, object e)
	{
		sender.GetType().GetProperty(e.ToString()).SetValue(sender, e, null);
	}

	private void OnFieldActivated(object sender, RoutedEventArgs e)
	{
		if (sender is VelrinexControlField velrinexControlField)
		{
			FormUtils.ShowForm(this, velrinexControlField, velrinexControlField.OnValueDblClickedFormRequest);
		}
	}
}

/// <summary>
/// Forms that a field control asks for (its OnValueDblClickedFormRequest).
/// </summary>
internal static class FormUtils
{
	/// <summary>
	/// Shows the form the field asks for; a field that asks for none shows nothing. Forms are not
	/// kept by name in this client, so a request is only logged.
	/// </summary>
	internal static void ShowForm(VelrinexDetailViewEx owner, VelrinexControlField field, string formRequest)
	{
		if (string.IsNullOrEmpty(formRequest))
			return;

		owner.LogDebug($"Form '{formRequest}' asked for by field {field.Fieldname}: no form of that name.", null, "ShowForm");
	}
}
