/*
 * Page-level control for showing or hiding a progress indicator, and for closing the page.
 */
namespace Velrinex.Client.Common.DatabaseObjectPresenter.PageManagers;

public interface IPageManager {
    void ShowProgressIndicator();

    void HideProgressIndicator(bool force = false);

    void Close();
}
