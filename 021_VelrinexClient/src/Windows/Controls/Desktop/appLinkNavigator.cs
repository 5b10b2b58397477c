using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls.Desktop
{
	public class AppLinkNavigator : IAppLinkNavigator
	{
		private VelrinexDesktop m_VelrinexDesktop;
		bool m_IsBuilding;

		/// <summary>
		/// A navigator for the given desktop: the app link's objects are opened from it.
		/// </summary>
		public AppLinkNavigator(VelrinexDesktop desktop)
		{
			m_VelrinexDesktop = desktop;
		}

		public bool IsBuilding
		{
			get
			{
				return m_IsBuilding;
			}

			private set
			{
				m_IsBuilding = value;
			}
		}

		public async Task BuildNavigation(string[] navigationPoints)
		{
			IsBuilding = true;

			// The path needs at least two points. The last one is the view ID and the one before
			// it is the object ID.
			string viewID = navigationPoints[navigationPoints.Length - 1];
			string objectID = navigationPoints[navigationPoints.Length - 2];
			int trailingPoints = 2;

			VelrinexObject currentObject = null;

			// When the last object is a desktop app link, the path ends with two pairs: the parent
			// object and view, then the linked object and view. Otherwise the path ends with one
			// object and view pair.
			if (objectID == "Sys.DesktopAppLinks" || m_VelrinexDesktop.Connector.GetDatabaseObjectNameFromGUID(objectID) == "Sys.DesktopAppLinks")
			{
				// A short app-link path must have exactly two points. It opens on the current
				// desktop and builds no breadcrumb.
				if (navigationPoints.Length < 4)
				{
					if (navigationPoints.Length != 2)
					{
						throw new Exception("Parameters is not correct\n\n" +
							"example: .../OrderProjectsBrowser_AL/2/6b651edd-1b97-4ae6-80b3-c7605cdc2860/6e84cb84-6a75-448b-8fd1-e46a7071a8e0\n\n");
					}

					currentObject = new VelrinexObject(objectID, objectID, m_VelrinexDesktop.Connector.GetDatabaseObjectNameFromGUID(objectID), true, viewID);

					// Dispatcher.Invoke runs OpenObject on the UI thread and returns its task,
					// which is then awaited.
					await Application.Current.Dispatcher.Invoke<Task>(() => m_VelrinexDesktop.OpenObject(currentObject, false, true));
					return;
				}

				currentObject = new VelrinexObject(objectID, objectID, m_VelrinexDesktop.Connector.GetDatabaseObjectNameFromGUID(objectID), true, viewID);

				viewID = navigationPoints[navigationPoints.Length - 3];
				objectID = navigationPoints[navigationPoints.Length - 4];
				trailingPoints = 4;
			}

			VelrinexObject parentObject = new VelrinexObject(objectID, objectID, m_VelrinexDesktop.Connector.GetDatabaseObjectNameFromGUID(objectID), true, viewID);

			string desktopName = string.Empty;
			desktopName = m_VelrinexDesktop.Connector.GetDatabaseObjectNameFromGUID(parentObject.Name);

			VelrinexDesktop desktop = await m_VelrinexDesktop.OpenDesktop(desktopName, null);

			// übergibt der BreadCrump alle nötigen parameter
			desktop.AppLinkNavigator = this;

			string appLinkName = m_VelrinexDesktop.Connector.GetDatabaseObjectNameFromGUID(navigationPoints[0]);

			desktop.BreadCrumb.TagList.Add(new TagAppLinkViewModel { Identifier = desktop.AppLinkLevel, Caption = appLinkName, IsAppLinkNavigation = true });
			desktop.ExtraElements.Add(new AppLinkUIElement(navigationPoints[0], null, appLinkName));
			desktop.AppLinkLevel++;

			ServerConnectorDataTable recordViewObject = new ServerConnectorDataTable(m_VelrinexDesktop.Connector);

			// The leading points come in object and record pairs, and the trailing points are left
			// out. For example, with 6 points and 2 trailing, i runs from 0 to 3. Points 0 and 2
			// are objects, and points 1 and 3 are their record keys.
			for (int i = 0; i < navigationPoints.Length - trailingPoints; i++)
			{
				if (i % 2 == 0)
				{
					// This loads the record at point i+1 so that the odd step that follows can use
					// its display name.
					cFields record = await recordViewObject.DataBase.GetRecordView_Field(navigationPoints[i], false);

					cFieldNames Fieldnames = new cFieldNames();

					Fieldnames.AddRange(record.Select(f => f.Value.Name));

					recordViewObject = new ServerConnectorDataTable(m_VelrinexDesktop.Connector, navigationPoints[i], Fieldnames);

					// Filter auf den key setzen
					cFilter filter = new cFilter();
					filter.Comparisons.Add(new cFilterComparison("ID", eFieldComparison.Equal, navigationPoints[i + 1]));

					await recordViewObject.Open(filter, null);
				}
				else
				{
					string recordName = m_VelrinexDesktop.GetRecordDisplayName(recordViewObject);

					// Element entries are added in step with the breadcrumb items. NavigateToSelected
					// and PurgeIFollowingLinks rely on the same index in both lists.
					desktop.ExtraElements.Add(new AppLinkUIElement(navigationPoints[i - 1], navigationPoints[i], recordName));

					desktop.BreadCrumb.TagList.Add(new TagAppLinkViewModel
					{
						Identifier = desktop.AppLinkLevel,
						Caption = recordName,
						StoredGuid = navigationPoints[i],
						IsAppLinkNavigation = true
					});

					desktop.AppLinkLevel++;
				}
			}

			try
			{
				if (currentObject != null)
				{
					// The linked object is opened before the parent object.
					await Application.Current.Dispatcher.Invoke<Task>(() => desktop.OpenObject(currentObject, false, true));
				}

				await Application.Current.Dispatcher.Invoke<Task>(() => desktop.OpenObject(parentObject, false, true));
			}
			catch (Exception exc)
			{
				this.LogError(exc, "Error occured whiler preparing data");
				m_VelrinexDesktop.ShowApplicationLauncher();
			}

			// From here on, the back and select actions work on the newly built desktop.
			m_VelrinexDesktop = desktop;
		}


		/// <summary>
		/// geht in BreadCrump eine Ebene zurück wenn vorhanden.
		/// </summary>
		public async Task NavigateBack()
		{
			IsBuilding = false;

			await PurgeIFollowingLinks();
		}


		public void NavigateForward()
		{
		}

		/// <summary>
		/// navigiert von der ToggleButton-Position im Breadcrump in die entsprechende Ebene
		/// und löscht alle folgenden.
		/// </summary>
		public async Task NavigateToSelected()
		{
			IsBuilding = false;

			TagViewModel selectedEntry = m_VelrinexDesktop.BreadCrumb.SelectedItem;

			if (selectedEntry == null)
			{
				return;
			}

			// Position als Index im BreadCrump
			int index = m_VelrinexDesktop.BreadCrumb.TagList.IndexOf(selectedEntry);

			if (index == -1)
			{
				return;
			}

			// The breadcrumb index is used directly as the element index, so both lists must stay in
			// step.
			AppLinkUIElement appLinkUIElement = m_VelrinexDesktop.ExtraElements[index] as AppLinkUIElement;

			if (appLinkUIElement == null)
			{
				return;
			}

			// This counts every entry after the selected one. For example, with 5 items and the
			// selection at index 1, 3 entries are removed.
			int entriesToRemove = m_VelrinexDesktop.BreadCrumb.TagList.Count - index - 1;

			// Refresh is switched off while entries are removed and switched back on afterwards.
			VelrinexDesktop.IsRefreshEnabled = false;

			for (int i = 0; i < entriesToRemove; i++)
			{
				m_VelrinexDesktop.BreadCrumb.TagList.RemoveAt(m_VelrinexDesktop.BreadCrumb.TagList.Count - 1);
				m_VelrinexDesktop.ExtraElements.RemoveAt(m_VelrinexDesktop.ExtraElements.Count - 1);
			}

			VelrinexDesktop.IsRefreshEnabled = true;

			// index um eins hoch setzen, da repräsentation im Array ja mit 0 startet
			m_VelrinexDesktop.AppLinkLevel = index + 1;

			await NavigateBack(appLinkUIElement);
		}

		/// <summary>
		/// navigiert zum aktuellen Element und löscht den letzten Eintrag der BreadCrump
		/// </summary>
		/// <returns></returns>
		private async Task PurgeIFollowingLinks()
		{
			// AppLinkLevel - 1 is the index of the current level's element.
			AppLinkUIElement uieToDelete = m_VelrinexDesktop.ExtraElements[m_VelrinexDesktop.AppLinkLevel - 1] as AppLinkUIElement;

			if (uieToDelete != null)
			{
				// The view is shown before the last breadcrumb entry is removed.
				await NavigateBack(uieToDelete);

				m_VelrinexDesktop.BreadCrumb.TagList.RemoveAt(m_VelrinexDesktop.BreadCrumb.TagList.Count - 1);
			}
		}

		/// <summary>
		/// zeigt die Ansicht zu dem übergebenen Element an
		/// </summary>
		/// <param name="appLinkUIElement"></param>
		/// <returns></returns>
		private async Task NavigateBack(AppLinkUIElement appLinkUIElement)
		{
			UIElement view = await NavigateToView(appLinkUIElement);

			await m_VelrinexDesktop.ShowView(m_VelrinexDesktop.ContentArea, view, false, true, false);
		}

		/// <summary>
		/// erzeugt die Ansicht zu dem übergebenen Element
		/// </summary>
		/// <param name="appLinkUIElement"></param>
		/// <returns></returns>
		private async Task<UIElement> NavigateToView(AppLinkUIElement appLinkUIElement)
		{
			UIElement view;

			// A parent link means the entry is a record, so its detail view is shown. Without one,
			// the object's grid is loaded.
			if (!string.IsNullOrEmpty(appLinkUIElement.StoredGuid))
			{
				VelrinexObject velrinexView = new VelrinexObject(
					appLinkUIElement.DatabaseObjectName,
					appLinkUIElement.DatabaseObjectName,
					appLinkUIElement.Caption,
					true,
					appLinkUIElement.StoredGuid);

				view = await VelrinexDetailViewEx.CreateDetailViewEx(m_VelrinexDesktop, velrinexView, false, false);
			}
			else
			{
				VelrinexObject velrinexObject = new VelrinexObject(
					appLinkUIElement.DatabaseObjectName,
					appLinkUIElement.DatabaseObjectName,
					appLinkUIElement.Caption,
					false);

				view = await VelrinexGrid.LoadData(m_VelrinexDesktop, velrinexObject, true, false, null, null, null, false, false, null);
			}

			return view;
		}
	}
}
