using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        #region public fields

        [UsedByPlugins]
        public event RoutedEventHandler GoForwardEmbedded
        {
            add { changeFilterHandler += value; }
            remove { changeFilterHandler -= value; }
        }

        #endregion

        public TextBox FilteringTextBox
        {
            get { return TextBoxSearchV2; }
        }

        public void ShowFilter(VelrinexGrid grid, cFilter filter)
        {
            if (filter == null)
            {
                IsSearchEnabled = true;
                return;
            }
            // Search stays disabled while a filter is shown; a null filter turns it back on and
            // returns without touching the grid.
            IsSearchEnabled = false;
            // Walks backwards so that RemoveAt never shifts an index that the loop has yet to
            // visit.
            for (int ii = filter.Comparisons.Count - 1; ii >= 0; ii--)
            {
                // The last entry is always kept, even when it is an ExternalContextFilter; only
                // earlier entries of that comparison are removed.
                if (ii >= filter.Comparisons.Count - 1)
                    continue;
                if (filter.Comparisons[ii].Comparison == eFieldComparison.ExternalContextFilter)
                    filter.Comparisons.RemoveAt(ii);
            }
            // An open filter designer is left as it is, but the external context entries above
            // have already been removed from the filter passed in.
            if (grid.FilterDesigner != null)
                return;
            grid.ShowFilterDesigner(filter);
        }

        private void DesignMenu_DoDelete(object sender, PopupMenuDoMethodEventArgs e)
        {
            try
            {
                // An empty tag means no stored design is behind the menu entry, so nothing is
                // asked and nothing is deleted.
                if (e.MethodName != string.Empty)
                {
                    // A failure while showing the question counts as a "no", so the design is only
                    // deleted after an explicit Yes.
                    bool doit = true;
                    try
                    {
                        if (VelrinexMessageBox.Show(string.Format(Properties.Resources.DeleteDesignQuestion, e.MethodHeader), MessageBoxButton.YesNo, MessageBoxImage.Question, null, true) != MessageBoxResult.Yes)
                            doit = false;
                    }
                    catch (Exception ex)
                    {
                        ClientMethods.ShowException(this, ex, NameLookup.Get(76298));
                        doit = false;
                    }
                    if (doit)
                        CurrentDatabase.DeleteGridDesign(e.MethodName);
                }
            }
            catch (Exception ex)
            {
                // Errors from the delete itself reach this handler and are shown twice: once as an
                // exception and once as a failure message with its text.
                ClientMethods.ShowException(this, ex, NameLookup.Get(76298));
                VelrinexMessageBox.Show(string.Format(Properties.Resources.DeleteDesignFailed, ex.Message), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
            }

        }

        private async void DesignMenu_DoMethod(object sender, PopupMenuDoMethodEventArgs e)
        {
            // Stays -1 when no sub design matches the menu tag; otherwise holds the index of the
            // first match in the list.
            int suds_found = -1;
            try
            {
                List<ExtendedClient.ChangeProperty> properties = null;
                if (e.MethodName != string.Empty)
                {
                    List<SubdesignInstance> suds = await e.MethodName.GetSubDesigns();

                    int i = 0;
                    foreach (SubdesignInstance sud in suds)
                    {
                        if (sud.SubDesign == e.MethodTag)
                        {
                            this.Log("Found Subdesign");
                            properties = sud.Properties;
                            suds_found = i;
                            break;
                        }
                        i++;
                    }
                }
            }
            catch (Exception ex)
            {
                ClientMethods.ShowException(this, ex, NameLookup.Get(41397));
            }
        }

        public void UpdateCachedDetailGridDesignInDetailView(string gridName, string objectName, string designValue, string designName, string designGuid = null)
        {
            if (ActiveDetailViewEx == null)
                return;
            ActiveDetailViewEx.UpdateCachedDetailGridDesign(gridName, objectName, designValue, designName, designGuid);
        }

        public void ClearSearchBoxText(bool disableRefresh = false)
        {
            // The flag is cleared only around the text change, so clearing the box does not cause
            // a refresh; it is set back afterwards in either case.
            if (disableRefresh)
                focusing = false;
            TextBoxSearchV2.Text = string.Empty;
            if (disableRefresh)
                focusing = true;
        }

        /// <summary>
        /// The template parts exist only once the template is applied, so they are looked up here;
        /// each null check keeps handlers from being attached twice if this runs again.
        /// </summary>
        private void WireControls(object sender, RoutedEventArgs e)
        {
            if (inputBox == null)
            {
                inputBox = TextBoxInput.Template.FindName("TextBoxInput", TextBoxInput) as TextBox;
                if (inputBox != null)
                {
                    inputBox.KeyDown   += OnKeyDown;
                    inputBox.LostFocus += OnRefreshRequested;
                }
            }
            if (ButtonClose2 == null)
            {
                ButtonClose2 = TextBoxInput.Template.FindName("ButtonClear", TextBoxInput) as Button;
                if (ButtonClose2 != null)
                    ButtonClose2.Click += OnUnloadRefresh;
            }
            if (ButtonForward2 == null)
            {
                ButtonForward2 = TextBoxInput.Template.FindName("ButtonQuick", TextBoxInput) as Button;
                if (ButtonForward2 != null)
                    ButtonForward2.Click += OnRefreshNeeded;
            }
        }

        private async void ButtonForward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Log("entered.");
                changeFilterHandler?.Invoke(this, new RoutedEventArgs());
            }
            catch (Exception exception)
            {
                ClientMethods.ShowException(this, exception, NameLookup.Get(111324));
            }
        }

        public void RefreshBreadCrumbTitle()
        {
            // With no items there is no last entry to rename, so it logs a warning and returns.
            if (BreadCrumb.TagList.Count < 1)
            {
                this.LogWarning("No bread crumb items available.", null, "RefreshBreadCrumbTitle");
                return;
            }
            string buttonContent = GetTabHeaderCaption();
            // A null content leaves the current title as it is; only the last breadcrumb item is
            // renamed.
            if (buttonContent != null)
                BreadCrumb.TagList[BreadCrumb.TagList.Count - 1].Caption = buttonContent;
        }

        #region implementation of "IParent"

        /// <summary>
        /// jumpToParentTab and closeAllElements are not passed on; the shown element is always closed
        /// with a jump to its parent, which is refreshed when refreshParentData is set.
        /// </summary>
        public async Task<bool> CloseActualTab(bool jumpToParentTab, bool closeAllElements, bool refreshParentData = false)
        {
            return await this.CloseElement(MainContent, null, false, true, refreshParentData);
        }
        #endregion

        #region viewmodels

        private void LoadIntellisenseItems()
        {
            // Offline, the current intellisense list is left as it is, because the master tables
            // are not read.
            if (CurrentDatabase.IsOffline)
                return;

            PopupIntellisenseItems popupIntellisenseItems = new();
            // Only valid system rows whose display text differs from their key are offered; each
            // entry shows the display text and inserts the primary key. The second status filter
            // repeats the first.
            popupIntellisenseItems.AddRange(CurrentDatabase.MasterTables.MasterObjects.Select(x => x as IDataRow).Where(x => x.Status >= eDataStatus.Valid && x.FullInterpolatedString != x.PrimaryKeyString && (x is ISystemRow)).Where(x => x.Status >= eDataStatus.Valid).Select(x => new PopupIntellisenseItem(x.PrimaryKeyString, x.FullInterpolatedString, string.Empty, x.FullInterpolatedString, x.PrimaryKeyString, x)));
            // The new list replaces the shared current list as a whole instead of being merged
            // into it.
            PopupIntellisenseItems.Current = popupIntellisenseItems;
        }

        #endregion
    }
}
