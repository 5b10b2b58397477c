/*
 * Platform hooks a selection box view model relies on: its page manager and focus state, plus
 * opening the object info page and the selection grid pages.
 */
using System.Threading.Tasks;
using Velrinex.Client.Common.DatabaseObjectPresenter.PageManagers;

namespace Velrinex.Client.Common.DatabaseObjectPresenter;

public interface ISelectionBoxViewModelPlatformSpecificPatch {
    PageManagerDecorator PageManager { get; }

    bool HasFocus { get; }

    Task OpenObjectInfoSubPage();

    void GotoExistingSelectionGridPage();

    void SetupSelectionGridPatch(bool dummyIsEnough);
}
