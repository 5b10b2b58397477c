using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using Velrinex.Client.Common.Utils;

using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.PluginAttribute;

using Velrinex.Client.Windows.Basics;
using DevExpress.Xpf.LayoutControl;
using DevExpress.XtraPrinting;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings
    {
        private Control CreateDetailControl(string title, cChildDatabaseObject cdo)
        {
            // A table name that becomes empty after text substitution marks the root record, which
            // is shown as a property grid instead of a detail grid.
            bool IsRootTable = string.Equals(Desktop.ApplyTextToText(cdo.DatabaseObjectName), "", StringComparison.OrdinalIgnoreCase);

            if (IsRootTable)
            {
                VelrinexPropertyGrid mpg = new VelrinexPropertyGrid(this.Desktop, this.VelrinexObject, cdo);
                mpg.Width = 2000;
                mpg.Title = title;
                mpg.GotFocus += Grid_GotFocus;
                mpg.ChildDatabaseObject = cdo;

                controls.Add(mpg);

                return mpg;
            }

            VelrinexGrid mg = new VelrinexGrid(Desktop);
            mg.Width = 2000;
            mg.Title = title;
            mg.GridType = GridType.Detail;
            mg.ChildDatabaseObject = cdo;
            // Detail grids start hidden.
            mg.Visibility = Visibility.Hidden;

            ApplyGridSettings(mg);

            mg.GotFocus += Grid_GotFocus;
            mg.ShowDetailRecord += RaiseDetailViewEvent;
            mg.NewDetailRecord += RaiseDetailViewRequested;
            mg.AfterDeleteRows += Grid_AfterDeleteRows;
            mg.CloseMe += Grid_CloseMe;
            mg.AfterRefresh += Grid_AfterRefresh;
            mg.AfterRefreshGrid += Grid_AfterRefreshGrid;
            mg.LayoutRefreshed += OnLayoutRefreshed;
            mg.RequestSaveFormular += GridOnRequestSaveFormular;

            // Every created control is kept in controls, whatever its kind.
            controls.Add(mg);

            return mg;
        }

        private void ApplyGridSettings(VelrinexGrid mg)
        {
            bool hasFocus = false;
            // The show-all key is the object name joined to the grid title, so the Title must be
            // set before this is called.
            String key = this.ObjectName + "" + mg.Title;

            if (childGridShowAll.ContainsKey(key)) { hasFocus = true; }
            mg.SetShowAll(hasFocus, false);
        }

        private void SetLayoutProperty(string name, object value)
        {
            layoutControl.SetPropertyValue(name, value);
        }

        private void ResetLayoutItem(string name)
        {
            try
            {
                layoutControl.ResetItem(name);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs the save on a thread-pool thread; ChangeLocked is set before and cleared after
        /// SaveCopyFieldsFromControls, so change handling stays suppressed only while the copy
        /// fields are saved.
        /// </summary>
        private async void GridOnRequestSaveFormular(object sender, EventArgs eventArgs)
        {
            await Task.Run(() =>
            {
                this.ChangeLocked = true;
                this.SaveCopyFieldsFromControls(true);
                this.ChangeLocked = false;
            });
        }

        private async void Grid_AfterRefreshGrid(object sender, EventArgs e)
        {
            VelrinexGrid mg = sender as VelrinexGrid;

            bool hasFocus = false;
            // This key joins the object name to the filter name, unlike the title-based key used
            // when the grid is created.
            String key = this.VelrinexObject.Name + mg.Filter.Name;

            // Grids listed in childGridShowAll are marked focused in the layout after every
            // refresh; all others are unfocused.
            if (childGridShowAll.ContainsKey(key)) { hasFocus = true; }
            LayoutControl.SetFocused(mg, hasFocus);
        }

        private void OnLayoutRefreshed(object sender, EventArgs e)
        {
            RefreshVerboseFieldNames();
        }
        
        public VelrinexDashboardOld CreateDashboard(string name)
        {
            this.LogDebug(string.Format("", name), null, "");

            VelrinexDashboardOld mdb = new VelrinexDashboardOld(Desktop, ConnectedDetailView, this);
            mdb.Title = name;

            // Resets an existing layout item with the same title before adding it again, so a
            // dashboard reopened under the same name reuses that slot.
            if (layoutControl.LayoutItemFromTitle(mdb.Title) != null)
            {
                ResetLayoutItem(mdb.Title);
            }
            AddLayoutItem(mdb.Title, mdb);
            mdb.GotFocus += OnDashboardClicked;
            controls.Add(mdb);
            return mdb;

        }

        private void OnDashboardClicked(object sender, RoutedEventArgs e)
        {
            SetActiveControl(sender);
        }

        public void AddFilterSetProduct(cChildDatabaseObject cdo, cFilter filter)
        {
            // Only the category set of a product gets the extra comparison, which limits the
            // filter to rows whose set:FKCategoryID matches.
            if (string.Equals(Desktop.ApplyTextToText(cdo.SetParentName), "Product", StringComparison.OrdinalIgnoreCase)
                && string.Equals(cdo.Name, "[set:parCategory]", StringComparison.OrdinalIgnoreCase))
            {
                // The comparison is added with a null value.
                filter.ComparisonsRootGroup.Add(new cFilterComparison("set:FKCategoryID", eFieldComparison.Equal, null));
            }
        }

        private async Task<cFieldNames> LoadFieldNames(cChildDatabaseObject databaseObject)
        {
            // Returns an empty field-name set rather than null when no child object is given.
            cFieldNames FieldNames = new cFieldNames(this.Desktop);
            if (databaseObject != null)
            {
                FieldNames = await FieldNames.ColumnNamesForCDO(databaseObject);
            }

            return FieldNames;
        }
    
        public async Task ShowGridData(Control grid, bool refreshData = true)
        {
            // Awaits an empty task started through Task.Factory before the grid is cast and shown.
            Task task = Task.Factory.StartNew(() => { });

            if (task != null)
            {
                await task;
            }

            VelrinexGrid mg = grid as VelrinexGrid;
            // Controls that are not VelrinexGrid, such as property grids, are left as they are.
            if (mg != null)
            {
                await ShowGridDataInternal(mg, refreshData);
            }
        }

        private async Task ShowGridDataInternal(VelrinexGrid grid, bool bForce)
        {
        }

        private void RaiseDetailViewRequested(object sender, GridDetailObjectEventArgs args)
        {
            VelrinexGrid grid = (VelrinexGrid)sender;
            // Builds the new related record from the grid's title, parent object and detail view,
            // using the row passed in the event.
            VelrinexObject mdoFocusedObject = new VelrinexObject(grid.Title, grid.VelrinexObject, grid.Title, grid.ConnectedDetailView,
                true, args.Row);

            // Copies the handler to a local first, so the null check and the call use the same
            // delegate.
            DetailViewEventHandler handler = detailViewHandler;

            if (handler != null)
            {
                handler(this, new DetailViewEventArgs(mdoFocusedObject, 
                    true,
                    this.DesignSettings.GetLayoutItemData(grid.ChildDatabaseObject.CaptionSingular).Title,
                    grid.ChildDatabaseObject.Name));
            }
        }

    }
}
