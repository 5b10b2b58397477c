/*
 * Contract for a presenter view model's platform hooks. It combines the Lua extension container
 * core and database object container interfaces with the presenter, a page manager and a computer
 * id.
 */
using Velrinex.Client.Common.DatabaseObjectPresenter.PageManagers;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;

namespace Velrinex.Client.Common.DatabaseObjectPresenter;

public interface IDatabaseObjectPresenterViewModelPlatformSpecificPatch : ILuaExtensionContainerCore, IDatabaseObjectContainer, IDatabaseObjectContainerBase {
    IDatabaseObjectPresenter DatabaseObjectPresenter { get; }

    PageManagerDecorator PageManager { get; }

    string ComputerId { get; }
}
