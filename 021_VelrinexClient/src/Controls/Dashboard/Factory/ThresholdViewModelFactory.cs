using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;

namespace Velrinex.Client.Controls.Dashboard.Factory;

/// <summary>
/// Factory to create view models depending on their object model
/// </summary>
public abstract class ThresholdViewModelFactory
{
    #region Factory Methods

    /// <summary>
    /// Creates a threshhold view model based on its settings model.
    /// </summary>
    /// <returns>Threshold View Model</returns>
    public static ThresholdViewModel CreateThresholdViewModel(ThresholdModel model)
    {
        ThresholdViewModel viewModel = new();
        // The model is handed over only after InitializeViewModel, so callers never get a view
        // model without its settings model.
        viewModel.InitializeViewModel(model);
        return viewModel;
    }

    #endregion Factory Methods
}
