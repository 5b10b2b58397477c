/*
 * Gives access to the view model that a database object presenter exposes.
 */
namespace Velrinex.Client.Common.DatabaseObjectPresenter;

public interface IDatabaseObjectPresenter {
    DatabaseObjectPresenterViewModelBase ViewModel { get; }
}
