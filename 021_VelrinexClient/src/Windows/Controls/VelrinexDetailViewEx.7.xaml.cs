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
	private void ApplyGroupVisibility()
	{
		List<string> excludedNames = new List<string>();
		// Each top-level group is handled once by name; a later group with the same name as one
		// already seen is skipped and keeps its current visibility.
		foreach (LayoutGroup item in myControl.Children.OfType<LayoutGroup>().Where((LayoutGroup group) => group != null)
			.Where(delegate(LayoutGroup a)
			{
				foreach (string excludedName in excludedNames)
				{
					if (a.Name == excludedName)
					{
						return false;
					}
				}
				return true;
			}))
		{
			excludedNames.Add(item.Name);
			// A group stays visible only if it holds some content, directly or in a nested group.
			item.Visibility = (HasNestedItems(item) ? Visibility.Visible : Visibility.Collapsed);
		}
	}

	/// <summary>
	/// True if any nested group has content, or if any direct child is something other than a
	/// LayoutControlItem; a group holding only LayoutControlItems counts as empty.
	/// </summary>
	private bool HasNestedItems(LayoutGroup a)
	{
		if (a.Children.OfType<LayoutGroup>().Any(HasNestedItems))
		{
			return true;
		}
		if (a.Children.Cast<object>().Any((object a) => !(a is LayoutControlItem)))
		{
			return true;
		}
		return false;
	}

	public async Task<string> Show(string activeGuid)
	{
		return await Show(activeGuid, null, updateActiveControls: false);
	}

	public async Task<string> ShowAsync(string activeGuid)
	{
		return await Show(activeGuid, null, updateActiveControls: false);
	}

	/// <summary>
	/// currentSetting and updateActiveControls are not read; the result is always an empty string.
	/// </summary>
	public async Task<string> Show(string activeGuid, string currentSetting, bool updateActiveControls = false)
	{
		await EditInternal(myControl);
		await ApplyUserSettings(activeGuid, LoadUserSettings(), myControl);
		// Clearing lastRecordId after settings are applied means the next load is not matched
		// against a previous record.
		lastRecordId = default(long?);
		return "";
	}

	public void Reset()
	{
		lastRecordId = null;
	}

	private async Task EditInternal(System.Windows.Controls.Control myControl)
	{
		await EditInternal(myControl, removeEditFlag: true);
	}

	private async Task EditInternal(System.Windows.Controls.Control myControl, bool removeEditFlag)
	{
		ApplyGroupVisibility();
	}

	private void VelrinexDetailView_LoadedAll(object sender, RoutedEventArgs e)
	{
		if (currentField == null)
		{
			return;
		}
		try
		{
			currentField.DesktopFocusElementFirstInTraversalOrder();
		}
		catch (Exception ex)
		{
			MClient.Logger.LogError(this, ex, "VelrinexDetailView_LoadedAll");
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
				currentField.DesktopFocusElementFirstInTraversalOrder();
			}
		}
		catch (Exception ex)
		{
			MClient.Logger.LogError(this, ex, "MyTextBox_Loaded");
		}
	}

	private string BuildGroupSummary(string request)
	{
		// Only direct child groups are rewritten. For a group named G, "&G:0" becomes "&G," for a
		// group box and "&G:1" for tabs; other views leave the string unchanged.
		foreach (LayoutGroup item in from a in myControl.Children.OfType<LayoutGroup>()
			select a)
		{
			switch (item.View)
			{
			case LayoutGroupView.GroupBox:
				request = request.Replace("&" + item.Name + ":0", "&" + item.Name + ",");
				break;
			case LayoutGroupView.Tabs:
				request = request.Replace("&" + item.Name + ":0", "&" + item.Name + ":1");
				break;
			}
		}
		return request;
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
