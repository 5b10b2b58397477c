using Velrinex.Client.Common.Utility;

namespace Velrinex.Client.Common.DatabaseObjectPresenter.WorkMenus
{
    /// <summary>
    /// Builds the work menu's command that cancels the check out of the selected document.
    /// </summary>
    public static class DetailCheckOutHandler
    {
        /// <summary>
        /// A new command on every call; it runs the menu's cancel handler under the menu's own check.
        /// </summary>
        public static RelayCommand GetCancelCheckOutCommand(DatabaseObjectPresenterWorkMenuBaseShell workMenu)
        {
            return new RelayCommand(workMenu.CancelDocumentEditHandler, workMenu.CanExecuteCancelDocumentEdit);
        }
    }

    /// <summary>
    /// Builds the work menu's commands that check the selected document out and in.
    /// </summary>
    public static class DetailCheckOutDocumentHandler
    {
        public static RelayCommand GetCheckOutCommand(DatabaseObjectPresenterWorkMenuBaseShell workMenu)
        {
            return new RelayCommand(workMenu.CheckOutHandler, workMenu.CanExecuteCheckOut);
        }

        public static RelayCommand GetCheckInCommand(DatabaseObjectPresenterWorkMenuBaseShell workMenu)
        {
            return new RelayCommand(workMenu.CheckInHandler, workMenu.CanExecuteCheckIn);
        }
    }

    /// <summary>
    /// Builds the work menu's command that shows the history of the selected document.
    /// </summary>
    public static class LotusNotesDetailDocumentHandler
    {
        public static RelayCommand GetHistoryCommand(DatabaseObjectPresenterWorkMenuBaseShell workMenu)
        {
            return new RelayCommand(workMenu.HistoryHandler, workMenu.CanExecuteHistory);
        }
    }
}
