using DevExpress.Mvvm.Native;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.ViewModels;

namespace Velrinex.Client.Controls.Dashboard.Factory;

/// <summary>
/// Factory to create view models depending on their object model
/// </summary>
public abstract class TileFieldViewModelFactory
{
    #region Factory Methods

    /// <summary>
    /// Creates a tile field model view model based on its object model.
    /// </summary>
    /// <returns>TileField View Model</returns>
    public static TileFieldViewModel CreateTileFieldViewModel(TileFieldModel model, IServerConnector connector, DatabaseObjectModel baseDatabaseObjectModel)
    {
        TileFieldViewModel viewModel = new();
        viewModel.TileFieldModel = model;
        // TrySetProperty from DevExpress.Mvvm.Native sets the value only where the property can be
        // assigned, so the connector and base record are attached after the model is loaded.
        viewModel.TrySetProperty(p => p.Connector, connector);
        viewModel.TrySetProperty(p => p.BaseDatabaseObjectModel, baseDatabaseObjectModel);
        // Both the connector and the base record are passed on as given, with no null check here.
        return viewModel;
    }

    #endregion Factory Methods
}
