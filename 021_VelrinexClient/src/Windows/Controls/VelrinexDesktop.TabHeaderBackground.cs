/*
 * Switches this desktop control's tab header and background look, and opens detail views. A
 * lock-free event tells subscribers about tab-header changes. Small raise methods invoke handler
 * fields held by the class, and two style methods swap the command buttons and info label between
 * two resource sets. ShowDetailAsync is the main path: it may realign the breadcrumb, then builds
 * and wires a detail view, loads its object and layout, adds it as a new element and reveals the
 * back button.
 */
using DevExpress.Xpf.Core;
using DevExpress.XtraScheduler;
using Microsoft.Win32;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.Controls.LuaContainer;
using Velrinex.Client.Common.Utils;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
	{
		[UsedByPluginsAttribute]
		public event ChangeTabItemHeaderEventHandler ChangeTabItemHeader
		{
			// To subscribe, the loop combines the handler onto a snapshot and publishes it with
			// CompareExchange; if another thread swapped the field in between, CompareExchange
			// returns that newer value, which differs from the snapshot, so the loop retries with
			// it and neither handler is lost.
			add
			{
				ChangeTabItemHeaderEventHandler current = changeTabItemHeaderHandler;
				ChangeTabItemHeaderEventHandler previous;
				do
				{
					previous = current;
					var combined = (ChangeTabItemHeaderEventHandler)Delegate.Combine(previous, value);
					current = Interlocked.CompareExchange(ref changeTabItemHeaderHandler, combined, previous);
				}
				while (current != previous);
			}
			// Unsubscribe uses the same retry loop; removing a handler that was never added leaves
			// the delegate unchanged, and removing the only one stores null.
			remove
			{
				ChangeTabItemHeaderEventHandler current = changeTabItemHeaderHandler;
				ChangeTabItemHeaderEventHandler previous;
				do
				{
					previous = current;
					var reduced = (ChangeTabItemHeaderEventHandler)Delegate.Remove(previous, value);
					current = Interlocked.CompareExchange(ref changeTabItemHeaderHandler, reduced, previous);
				}
				while (current != previous);
			}
		}

		protected virtual void SetTabItemHeader(TabItemHeaderEventArgs e)
		{
			// The ?. operator reads the field once, so a racing unsubscribe cannot null it between
			// the check and the call.
			changeTabItemHeaderHandler?.Invoke(this, e);
		}

		public async Task<LuaContainer.LuaContainer> ShowLuaContainer()
		{
			// The container comes from the shared-instance factory rather than a constructor and
			// is shown as a new element with a null backing object.
			LuaContainer.LuaContainer luaContainer = await LuaContainer.LuaContainer.SharedInstance();
			await CreateNewElement(luaContainer, "Lua Monitor-Container", null);
			return luaContainer;
		}

		public async Task BreadCrumbGoBackOneLevelAfterAttachingObject()
		{
			// Failures are logged and swallowed; this matters because OnBreadCrumbSelectionChanged
			// awaits this method from an async void handler, which has no caller to catch an
			// exception.
			try
			{
				if (BreadCrumb != null)
				{
					await BreadCrumbGoBackOneLevelAfterAttachingObjectProtected(BreadCrumb);
				}
			}
			catch (Exception exception)
			{
				this.LogError(exception);
			}
		}

		public void RefreshBackgroundPictures()
		{
			backgroundPictureChangedHandler?.Invoke(this, new RoutedEventArgs());
		}

		public void CloseTab()
		{
			closeDesktopHandler?.Invoke(this, new CloseDesktopEventArgs(this, true));
		}

		internal void RaiseDismissed()
		{
			dismissHandler?.Invoke(this, new RoutedEventArgs());
		}

		internal void RaisePendingAction()
		{
			backgroundIntervalChangedHandler?.Invoke(this, new RoutedEventArgs());
		}

		public void ChangeToBackgroundPictureVersion()
		{
			// Both buttons get the same command style, and the resource is cast straight to Style;
			// ChangeToBlackBackgroundVersion sets the same three controls from the other resource
			// set.
			ButtonOpenSelectDesign.Style = (Style)Application.Current.Resources["Background_picture_Style_VelrinexCommand"];
			ButtonCloseDesktopTab.Style = (Style)Application.Current.Resources["Background_picture_Style_VelrinexCommand"];
			LabelInfo.Style = (Style)Application.Current.Resources["Background_picture_Style_Label"];
		}

		public void ChangeToBlackBackgroundVersion()
		{
			ButtonOpenSelectDesign.Style = (Style)Application.Current.Resources["Black_Style_VelrinexCommand"];
			ButtonCloseDesktopTab.Style = (Style)Application.Current.Resources["Black_Style_VelrinexCommand"];
			LabelInfo.Style = (Style)Application.Current.Resources["Black_Style_Label"];
		}

		public void AddDesktopExtension(DesktopExtensionViewModel extension)
		{
			DesktopExtensions.Add(extension);
		}

		public void HideDesktopExtensions()
		{
			// The children are only collapsed; they stay in the panel and DesktopExtensions is
			// unchanged, so they can be shown again.
			using var enumerator = StackPanelMethods.Children.OfType<UIElement>().GetEnumerator();
			while (enumerator.MoveNext())
			{
				enumerator.Current.Visibility = Visibility.Collapsed;
			}
		}

		public void CollapseBackButton()
		{
			ButtonBackV2.Visibility = Visibility.Collapsed;
		}

		public void ShowBackButton()
		{
			ButtonBackV2.Visibility = Visibility.Visible;
		}

		private async void OnBreadCrumbSelectionChanged(object sender, Velrinex.Client.Windows.ControlsV2.BreadCrumb.SelectionChangedEventArgs e)
		{
			await BreadCrumbGoBackOneLevelAfterAttachingObject();
		}

		public async Task<VelrinexDetailViewEx> ShowDetailAsync(VelrinexObject @object, bool isEmbedded = false, bool forceCreateNew = false)
		{
			// This overload passes no parent and no sender, so the breadcrumb is not rewound;
			// isEmbedded is passed through to the full overload.
			return await ShowDetailAsync(@object, "", "", null, isEmbedded: isEmbedded, forceCreateNew: forceCreateNew);
		}

		public async Task<VelrinexDetailViewEx> ShowDetailAsync(VelrinexObject @object, string parentGuid,
			string parentGuidFieldName, object sender, bool isEmbedded = false,
			SettingObjectModel? design = null, bool forceCreateNew = false)
		{
			var breadcrumb = BreadCrumb;
			// When the request comes from a detail view and ExtraElements already holds one, the
			// breadcrumb is first set to the first such view before the new one is created.
			if (sender is VelrinexDetailViewEx tab &&
				ExtraElements.OfType<VelrinexDetailViewEx>().FirstOrDefault() is VelrinexDetailViewEx desktop)
				breadcrumb.SetBreadCrumbToObject(desktop);

			var detailView = CreateDetailView(@object);
			WireDetailViewEvents(detailView);

			// The object is loaded by the GUID the view received in CreateDetailView, and the load
			// is awaited before any of the display settings below are applied.
			await detailView.LoadObjectAsync(detailView.ActiveGUID, string.Empty);
			detailView.SetEmbedded(isEmbedded);
			detailView.ShowToolTips();
			detailView.ShowParentRecords(parentGuid, parentGuidFieldName);
			detailView.SetDesign(design);
			detailView.LoadDockingLayout();

			// The view is shown in a new breadcrumb entry under the object's caption.
			await CreateNewElement(detailView, @object.Caption, @object);
			// OnDetailViewOpened runs only after the element is added, and ShowBackButton then
			// makes the back button visible even if CollapseBackButton hid it earlier.
			OnDetailViewOpened(detailView);

			ShowBackButton();

			return detailView;
		}
	}
}
