/*
 * Shows one main content element and keeps a back/forward history of elements in ExtraElements,
 * with _backAndForwardIndex marking the current position. The tab caption and the Active*
 * properties are worked out from whatever type MainContent holds at that moment. AddTab feeds the
 * history: it can swap a pending app-link placeholder for the new tab, and it drops any forward
 * entries before appending, so opening something after going back discards the old forward branch.
 */
using System.Linq;
using System.Windows;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDesktop : System.Windows.Controls.UserControl,
										 Velrinex.Client.Windows.Controls.Desktop.IWpfParent,
										 Velrinex.Client.Controls.Dashboard.Interfaces.IParent,
										 System.IDisposable,
										 Velrinex.Client.Windows.Basics.ISpinningWheelContainer
	{
		#region Methods
		public string GetTabHeaderCaption()
		{
			string result;
			VelrinexDetailViewEx detailView = this.ActiveDetailViewEx;
			if (detailView != null) {
				var fields = (Velrinex.Types.SafeDictionary<string, Velrinex.Database.cField>) detailView.ConnectorDataTable.Fields;

				result = string.Empty;
				// Keys are checked in a fixed priority, and the first key present wins even if its
				// value is empty; an empty value then falls through to the fallback below.
				if (fields.ContainsKey("CaptionKey1")) {
					result = fields["CaptionKey1"].ValueString;
				} else if (fields.ContainsKey("CaptionKey2")) {
					result = fields["CaptionKey2"].ValueString;
				} else if (fields.ContainsKey("CaptionKey3")) {
					result = fields["CaptionKey3"].ValueString;
				} else if (fields.ContainsKey("CaptionKey4")) {
					result = fields["CaptionKey4"].ValueString;
				} else if (fields.ContainsKey("CaptionKey5")) {
					result = fields["CaptionKey5"].ValueString;
				} else if (fields.ContainsKey("CaptionKey6")) {
					result = fields["CaptionKey6"].ValueString;
				}

				// Falls back to the singular caption of the object. Because result is empty at
				// this point, the placeholder text is replaced with nothing.
				if (result == string.Empty) {
					result = this.Connector.GetDatabaseObjectCaptionSingular(detailView.ConnectorDataTable.ObjectName)
						.Replace("CaptionPlaceholder", result);
				}
			} else {
				VelrinexGrid grid = this.ActiveGrid;
				if (grid != null) {
					// Only null falls back to the plural caption; an empty TabHeaderText is kept
					// as it is.
					result = grid.TabHeaderText ??
						this.Connector.GetDatabaseObjectCaptionPlural(grid.ObjectName);
				} else if (this.MainContent is Velrinex.Client.Windows.Controls.VelrinexCalendarV2.CalendarV2) {
					result = Velrinex.Client.Windows.Controls.VelrinexCalendarV2.CalendarV2.TabCaption;
				} else {
					// Null means the current content type has no known caption.
					result = null;
				}
			}

			return result;
		}

		public async System.Threading.Tasks.Task ShowMethods()
		{
		}

		#region HelpMethods
		/// <summary>
		/// Removes every entry from index counter to the end. It walks backwards so removals don't
		/// shift the indices still to be visited. For example, with Count 5 and counter 2, indices
		/// 4, 3 and 2 are removed, leaving 2 entries.
		/// </summary>
		private void TrimElements(int counter)
		{
			for (var i = this.ExtraElements.Count - 1; i >= counter; i--) {
				this.ExtraElements.RemoveAt(i);
			}
		}

		private Velrinex.Client.Windows.Controls.Desktop.AppLinkUIElement FindAppLink(System.Windows.UIElement tab)
		{
			Velrinex.Client.Windows.Controls.Desktop.AppLinkUIElement result = null;
			// A placeholder is looked for only while the desktop menu exists and is hidden, and
			// only if at least one app link is in the history.
			if (this.DesktopMenu != null && !this.DesktopMenu.IsVisible) {
				if (this.ExtraElements.Count(item => item is Velrinex.Client.Windows.Controls.Desktop.AppLinkUIElement) != 0) {
					if (this.ExtraElements.Count == 1) {
						result = this.ExtraElements.First() as Velrinex.Client.Windows.Controls.Desktop.AppLinkUIElement;
					} else {
						// This is the entry just before the current index; for example, an index
						// of 3 reads ExtraElements[2]. If that entry is not an app link, the cast
						// yields null.
						int num = this._backAndForwardIndex - 1;
						if (num >= 0) {
							result = this.ExtraElements[num] as Velrinex.Client.Windows.Controls.Desktop.AppLinkUIElement;
						}
					}
				}
			}

			return result;
		}
		#endregion
		#endregion


		#region Properties
		public VelrinexDetailViewEx ActiveDetailViewEx => this.MainContent as VelrinexDetailViewEx;

		public VelrinexGrid ActiveGrid {
			get {
				// Checked in order: grid, detail view, object selector, BI view, Lua container.
				// The first type that matches decides the result.
				if (this.MainContent == null)
					return null;

				VelrinexGrid velrinexGrid = this.MainContent as VelrinexGrid;
				if (velrinexGrid != null) {
					return velrinexGrid;
				}

				VelrinexDetailViewEx velrinexDetailViewEx = this.MainContent as VelrinexDetailViewEx;
				if (velrinexDetailViewEx != null) {
					VelrinexGrid detailGrid = velrinexDetailViewEx.ActiveControl as VelrinexGrid;
					// An attached DataControl takes precedence over the grid itself.
					if (detailGrid != null && detailGrid.DataControl != null) {
						return detailGrid.DataControl;
					}

					return detailGrid;
				}

				Velrinex.Client.Windows.Controls.DatabaseObjectSelector.DatabaseObjectSelector databaseObjectSelector = this.MainContent as Velrinex.Client.Windows.Controls.DatabaseObjectSelector.DatabaseObjectSelector;
				if (databaseObjectSelector != null) {
					return databaseObjectSelector.ReportGrid;
				}

				VelrinexBI velrinexBI = this.MainContent as VelrinexBI;
				if (velrinexBI != null) {
					return velrinexBI.grid;
				}

				var lContainer = this.MainContent as Velrinex.Client.Windows.Controls.LuaContainer.LuaContainer;
				return lContainer != null ? lContainer.Content as VelrinexGrid : null;
			}
		}

		public VelrinexBoxes ActiveBoxes => this.MainContent as VelrinexBoxes;

		public VelrinexDashboard ActiveDashboard => this.MainContent as VelrinexDashboard;

		public VelrinexBI ActiveBI => this.MainContent as VelrinexBI;

		public System.Windows.UIElement ActiveElement {
			get {
				// Reads currentElement rather than MainContent, so it can differ from ActiveGrid.
				VelrinexGrid velrinexGrid = this.currentElement as VelrinexGrid;
				System.Windows.UIElement result;
				if (velrinexGrid != null) {
					if (velrinexGrid.DataControl != null) {
						result = velrinexGrid.DataControl;
					} else {
						result = velrinexGrid;
					}
				} else {
					result = this.currentElement;
				}

				return result;
			}
		}
		#endregion


		#region other
		internal void AddTab(System.Windows.UIElement tab)
		{
			Velrinex.Client.Windows.Controls.Desktop.AppLinkUIElement appLinkUIElement = this.FindAppLink(tab);
			if (appLinkUIElement != null) {
				// The tab takes the placeholder's slot, and the placeholder is then removed. The
				// count is unchanged, so _backAndForwardIndex is not advanced.
				int item = this.ExtraElements.IndexOf(appLinkUIElement);
				this.ExtraElements.Insert(item, tab);
				this.ExtraElements.Remove(appLinkUIElement);
				return;
			}

			// The desktop menu is added only as the very first history entry.
			if (this.ExtraElements.Count != 0 && tab is DesktopMenu) {
				return;
			}

			// Example: with 4 entries and an index of 1, entries 2 and 3 are trimmed. The new tab
			// then becomes entry 2 and the index moves to 2.
			if (this._backAndForwardIndex < this.ExtraElements.Count - 1 && this.ExtraElements.Any()) {
				this.TrimElements(this._backAndForwardIndex + 1);
			}

			this.ExtraElements.Add(tab);
			this._backAndForwardIndex++;
		}
		#endregion
	}
}
