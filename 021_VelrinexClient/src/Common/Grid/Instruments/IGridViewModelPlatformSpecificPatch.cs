/*
 * Grid-specific platform hooks layered on the presenter patch: copying to the clipboard, selecting
 * all rows, and replacing the data source with a new sequence of rows.
 */
using System.Collections.Generic;
using Velrinex.Client.Common.DatabaseObjectPresenter;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;

namespace Velrinex.Client.Common.Grid.Instruments;

public interface IGridViewModelPlatformSpecificPatch : IDatabaseObjectPresenterViewModelPlatformSpecificPatch, ILuaExtensionContainerCore, IDatabaseObjectContainer, IDatabaseObjectContainerBase {
    void CopyToClipboard();

    void ResetDataSource(IEnumerable<IDataRow> dataRows);

    void SelectAll();
}
