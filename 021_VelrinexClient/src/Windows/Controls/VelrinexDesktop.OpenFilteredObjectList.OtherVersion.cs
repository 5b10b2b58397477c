/*
 * Shows a filtered object list on the desktop. If a view for the object's target already exists,
 * it is activated and, when it is a grid, refiltered and reloaded. Otherwise a new grid is
 * initialized with the filter, added to the desktop and hooked to its handlers. Both the search
 * box and the content's filter box then show the filter text.
 */
namespace Velrinex.Client.Windows.Controls
{
    using System;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;

    using Velrinex.Client.Common;
    using Velrinex.Client.Common.Json;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Client.Controls.Dashboard.Interfaces;
    using Velrinex.Client.Windows.Basics;
    using Velrinex.Client.Windows.DataLayer;
    using Velrinex.Client.Windows.Controls.Desktop;

    /// <summary>
    /// Interaktionslogik für VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        private async Task OpenFilteredObjectListAsync(VelrinexObject @object, string filtertext, bool bOpen)
        {
            try
            {
                // When this returns true, this.Content is read below as the view that was just
                // brought forward.
                if (await this.ActivateExistingView(@object.Target))
                {
                    // Only filtered and reloaded when the content is a VelrinexGrid; any other
                    // content is left as it is.
                    var existing = this.Content as VelrinexGrid;
                    if (existing != null)
                    {
                        existing.RunFilter(filtertext);
                        await existing.RefreshAsync(true);
                    }
                }
                else
                {
                    // A new grid gets the Loaded handler and its target before Initialize, so both
                    // are in place while it loads its rows.
                    var grid = new VelrinexGrid(this);
                    grid.Loaded += this.OnViewLoaded;
                    grid.Target = @object.Target;
                    await grid.Initialize(this.Connector, @object.Class, @object.Rows, filtertext, GridType.Normal, bOpen, null, this.IsReadOnly);
                    await this.AddElement(grid, @object.Caption, @object, true);

                    grid.ShowDetailRecord += MyGrid_ShowDetailRecord;
                    grid.NewDetailRecord += MyGrid_NewDetailRecord;
                    grid.CloseMe += MyGrid_CloseMe;
                    grid.UnloadRequested += this.HandleUnloadAsync;
                    grid.AfterRefresh += this.HandleDesktopLoaded;
                    this.UpdateCommandStates();
                }

                this.SearchBoxEdit.EditValue = filtertext;
                this.SearchBoxEdit.SelectAll();
                this.isInitialized = false;

                // A null filter becomes empty here so that Length below cannot throw; the search
                // box above was already given the original null.
                if (filtertext == null)
                {
                    filtertext = string.Empty;
                }

                var filterBox = this.GetFilterBox(this.Content);
                filterBox.Text = filtertext;
                // The caret ends after the last character, for example at 3 for "abc".
                filterBox.CaretIndex = 0;
                filterBox.CaretIndex = filtertext.Length;
            }
            catch (Exception ex)
            {
                // Exceptions from any step are caught and passed to Error with a message text from
                // NameLookup, so the awaiting caller never sees them.
                Error(this, ex, NameLookup.GetString(208500));
            }
        }
    }
}
