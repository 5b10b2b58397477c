/*
 * Handles several desktop actions: restarting the application from the desktop menu, restoring
 * search-box text and keyboard focus, deleting the shown content after a confirmation, and
 * resolving the object name behind whatever control currently fills MainContent. The name lookup
 * tests MainContent against a fixed sequence of control types, and each type has its own way of
 * exposing an object name. IsActiveObjectDocumentObject builds on that lookup. Focus and Delete
 * also act on MainContent, so they follow the same current-content state that the lookup reads.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using Type = System.Type;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        /// <summary>
        /// Only a Yes answer acts: it launches a second instance of the current executable with no
        /// arguments and then awaits the application exit.
        /// </summary>
        private async void OnDesktopMenuClick(object sender, DesktopMenuClickEventArgs e)
        {
            if (MessageBox.Show("Wollen Sie eine weitere Anwendung von Beispielsoft starten?", "Neu starten",
                MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                System.Diagnostics.Process.Start(Environment.ProcessPath, Array.Empty<string>());
                await UiExceptionCatcher.ApplicationExit();
            }
        }

        /// <summary>
        /// Returns at once when the control is not loaded. Otherwise it runs with focusing cleared,
        /// and the finally block sets focusing back to true even after the early return for an
        /// invisible control.
        /// </summary>
        public void Focus()
        {
            if (!IsLoaded)
            {
                return;
            }

            try
            {
                focusing = false;
                if (!IsVisible)
                {
                    return;
                }

                // DesktopMenu content gets no restored search state and no focus change here.
                if (SearchBox is not null && MainContent is not Velrinex.Client.Windows.Controls.DesktopMenu)
                {
                    var searchState = GetDesktopElement(MainContent);
                    // Saved search text and selection are restored only once the view has loaded
                    // or when there is no active element.
                    if (searchState is not null && (hasViewLoaded || ActiveElement is null))
                    {
                        SearchBox.Text = searchState.SearchText;
                        SearchBox.SelectionStart = searchState.SearchTextSelectionStart;
                        SearchBox.SelectionLength = searchState.SearchTextSelectionLength;
                    }

                    // An explicit focus target wins over the search box, but only when
                    // DashboardVariables is set. A TextBox target also gets its whole text
                    // selected.
                    if (DashboardVariables is not null && focusTarget is not null)
                    {
                        focusTarget.Focus();
                        if (focusTarget is TextBox textBox)
                        {
                            textBox.SelectAll();
                        }
                    }
                    else if (!focusRequested || hasViewLoaded)
                    {
                        SearchBox.Focus();
                        SearchBox.SelectAll();
                    }
                }

                // This runs after the restore above, so for dashboard content the search box
                // always ends up showing FilterText fully selected, replacing any restored text.
                if (SearchBox is not null && MainContent is VelrinexDashboard dashboardControl)
                {
                    SearchBox.Text = dashboardControl.FilterText;
                    SearchBox.SelectionStart = 0;
                    SearchBox.SelectionLength = SearchBox.Text.Length;
                }
            }
            finally
            {
                focusing = true;
            }
        }

        /// <summary>
        /// Awaits the same confirm-then-close sequence as Delete.
        /// </summary>
        public async Task DeleteAsync()
        {
            await Delete();
        }

        public async Task Delete()
        {
            // The prompt offers only Yes and No, and only No cancels. After Yes, the current
            // MainContent is passed to CloseElement.
            if (MessageBox.Show($"Wollen Sie es wirklich löschen?", "Löschen", MessageBoxButton.YesNo) ==
                MessageBoxResult.No)
            {
                return;
            }

            await CloseElement(MainContent);
        }

        /// <summary>
        /// True when the active object name, or its database base name from Connector, equals
        /// "DocumentID" ignoring case. The name is looked up once for each comparison.
        /// </summary>
        private bool IsActiveObjectDocumentObject =>
            string.Equals(GetActiveObjectName(), "DocumentID", StringComparison.OrdinalIgnoreCase) ||
            string.Equals(Connector.GetDatabaseObjectBaseName(GetActiveObjectName()), "DocumentID", StringComparison.OrdinalIgnoreCase);

        [UsedByPlugins]
        public string GetActiveObjectName()
        {
            return GetActiveObjectName(false);
        }

        /// <summary>
        /// Returnes the object name of the currently selected object.
        /// </summary>
        /// <returns>The object name of the currently selected object.</returns>
        [UsedByPlugins]
        public string GetActiveObjectName(bool returnMainObjectInDetailViewOP)
        {
            if (this.MainContent == null)
                return string.Empty;

            if (this.MainContent is VelrinexEMail)
                return string.Empty;

            if (this.MainContent is DatabaseObjectSelector.DatabaseObjectSelector)
            {
                var selector = (DatabaseObjectSelector.DatabaseObjectSelector) this.MainContent;
                return selector.ObjectName;
            }

            if (this.MainContent is VelrinexCalendarV2.CalendarV2)
                return "Calendar";

            if (this.MainContent is VelrinexBoxes)
                return "Box";

            VelrinexDashboardOld DashBoard = this.MainContent as VelrinexDashboardOld;
            if (DashBoard != null)
                return this.Connector.GetDatabaseObjectNameFromGUID(DashBoard.GetActiveObjectGUID());

            VelrinexLLViewer llViewer = this.MainContent as VelrinexLLViewer;
            if (llViewer != null)
                return llViewer.ObjectName;

            VelrinexXPSViewer xpsViewer = this.MainContent as VelrinexXPSViewer;
            if (xpsViewer != null)
                return xpsViewer.ObjectName;

            VelrinexGrid velrinexGrid = this.MainContent as VelrinexGrid;
            if (velrinexGrid != null)
            {
                if (velrinexGrid.ObjectName == null)
                    return string.Empty;

                return velrinexGrid.ObjectName;
            }

            VelrinexDetailViewEx velrinexDetailView = this.MainContent as VelrinexDetailViewEx;
            // Embedded detail views skip this branch and fall through to the remaining checks.
            if (velrinexDetailView != null && !velrinexDetailView.IsEmbedded)
            {
                // The grid is taken from ActiveDetailViewEx rather than from the local
                // velrinexDetailView.
                VelrinexGrid currentGrid = this.ActiveDetailViewEx.ActiveControl as VelrinexGrid;

                if (currentGrid == null)
                    return velrinexDetailView.ConnectorDataTable?.ObjectName;

                // A selected grid without an object falls back to its parent object's name, or
                // an empty string when there is none.
                if (currentGrid.ObjectName == null)
                    return currentGrid.ParentObjectName ?? string.Empty;

                return currentGrid.ObjectName;
            }

			//ruft Hauptobjekt des ESS wenn aktiv ab
			LuaContainer.LuaContainer luaContainer = this.MainContent as LuaContainer.LuaContainer;

            // A Lua container is resolved through its Content. A grid there is checked first, then
            // a detail view, and any other content gives an empty string.
            if (luaContainer != null)
            {
                VelrinexGrid luaContainerGrid = luaContainer.Content as VelrinexGrid;

                // Unlike the plain grid branch, this reads the object name without a null check.
                if (luaContainerGrid != null)                    
                    return luaContainerGrid.ObjectName;

                VelrinexDetailViewEx luaContainerDetailViewEx = luaContainer.Content as VelrinexDetailViewEx;

                if (luaContainerDetailViewEx != null)
                    return luaContainerDetailViewEx.ConnectorDataTable?.ObjectName;

                return string.Empty;
            }

            DesktopMenu menu = this.MainContent as DesktopMenu;

            if (menu != null)
            {
                // The object comes from the Tag of the selected menu item. With no selection, or a
                // Tag that is not a VelrinexObject, the result is empty.
                VelrinexObject menuRoot = menu.SelectedItem?.Tag as VelrinexObject;

                if (menuRoot != null)
                    return menuRoot.ObjectName;

                return string.Empty;
            }

            VelrinexBI bi = this.MainContent as VelrinexBI;

            if (bi != null)
            {
                var activeSubObject = bi.ActiveBIObject;

                // A BI view with no active sub-object falls through to the final empty-string
                // return.
                if (activeSubObject != null)
                {
                    return activeSubObject.ObjectName;
                }
            }

            return string.Empty;
        }
    }
}
