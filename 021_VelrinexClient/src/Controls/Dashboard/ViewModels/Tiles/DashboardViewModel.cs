using Velrinex.Client.Controls.Dashboard.Extensions;
using System;
using System.Windows;
using System.Windows.Media;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;

/// <summary>
/// Represents a view model for a dashboard.
/// </summary>
public class DashboardViewModel : TileViewModelBase
{
    /// <summary>
    /// The tile the factory builds for this model, hosted by the parent in the given layout.
    /// </summary>
    public DashboardViewModel(DashboardTileModel model, Interfaces.IParent parent, TileLayoutControlViewModel layoutControl)
    {
        Initialize(model, parent, layoutControl);
    }

    /// <summary>
    /// Gets or sets the tile's model.
    /// </summary>
    public DashboardTileModel TileModel
    {
        get => base.TileModel as DashboardTileModel;
        set
        {
            base.TileModel = value;
            // PathData is computed from TileModel, so binding targets are told to re-read it
            // whenever the model is replaced.
            OnPropertyChanged(nameof(PathData));
        }
    }
        
    /// <summary>
    /// Reads TileModel without a null check, so the model must be set before this is bound or read.
    /// </summary>
    public Geometry PathData => TileModel.Path.PathMarkupToGeometry();
        
    /// <summary>
    /// Handles whether or not click operations are enabled.
    /// </summary>
    /// <returns>Always returns true.</returns>
    public override bool CanClickTile() => true;

    /// <summary>
    /// Handles the click event on a dashboard.
    /// </summary>
    public override async void ClickTile()
    {
        // A missing or empty Value means the tile points nowhere, so the click does nothing and
        // the navigation callback is not raised.
        string target = this.TileModel.SelectedDashboard?.Value;
        if (string.IsNullOrEmpty(target))
            return;

        // The callback is raised before the open starts, and the GUID, not the checked Value, is
        // what gets opened.
        this.LayoutControl.DashboardNavigationTileClicked?.Invoke();
        await this.LayoutControl.SetDashboardName(this.TileModel.SelectedDashboard.GUID);
    }
}
