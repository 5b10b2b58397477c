/*
 * Manages documents that are checked out from the database object shown in a presenter view model,
 * keeping one static list of them that every manager instance shares.
 * LoadAlreadyCheckedOutDocuments waits for the view model's object, design and patch deferreds. It
 * then fills that list from the session and settles a per-instance deferred. The check-out path
 * waits on that deferred before touching the list. Open, check-out, check-in and cancel commands
 * each run their Core method through the view model's progress indicator. Each one acts on the
 * view model's selected guid and refreshes the object after a successful server call.
 */
using Common.Logging;

using Velrinex.Client.Common.Helpers.Instruments;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Helpers;

using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Common.DatabaseObjectPresenter;
/// <summary>
/// Holds no state of its own apart from the view model and the load deferred; selection, computer
/// id and session are all read from the view model on each call.
/// </summary>
public class DatabaseObjectPresenterDocumentManager
{
    private static readonly Type logType = typeof(DatabaseObjectPresenterDocumentManager);

    public DatabaseObjectPresenterViewModelBase DopViewModel { get; }

    /// <summary>
    /// Static, so entries added by one presenter are visible to every other manager in the process.
    /// </summary>
    static ConcurrentList<CheckedOutDocumentItem> checkedOutDocumentItems;

    public DatabaseObjectPresenterDocumentManager(DatabaseObjectPresenterViewModelBase dopViewModel)
    {
        DopViewModel = dopViewModel;
    }

    public static ConcurrentList<CheckedOutDocumentItem> CheckedOutDocuments
    {
        // Created on first read and reused afterwards.
        get => checkedOutDocumentItems ?? (checkedOutDocumentItems = new ConcurrentList<CheckedOutDocumentItem>());
    }

    private static bool RemoveCheckedOutDocument (object guid, bool warnIfNoutFound = true)
    {
        // The guid is cast to string, so a non-string argument throws rather than returning false.
        var itemIndex = CheckedOutDocuments.FindIndex(item => item.Guid == (string) guid);
        if (itemIndex < 0)
        {
            if (warnIfNoutFound)
            {
                LogManager.GetLogger(logType).Warn("Did not find checked out item for item guid '{guid}'");
                return false;
            }
            return false;
        }

        CheckedOutDocuments.RemoveAt(itemIndex);
        return true;
    }

    private static void AddCheckedOutDocument(CheckedOutDocumentItem item)
    {
        // Drops any entry with the same guid first, so the list holds at most one item per guid
        // and a reload replaces stale entries.
        RemoveCheckedOutDocument(item.Guid, false);
        CheckedOutDocuments.Add(item);
    }

    public CheckedOutDocumentItem SelectedCheckedOutDocument
    {
        get
        {
            // Null when the selected guid has no checked-out entry.
            return CheckedOutDocuments.FirstOrDefault(a => a.Guid == SelectedGuid);
        }
    }

    private TaskCompletionSource<object> alreadyCheckedOutDocumentsLoacdDfd;

    public TaskCompletionSource<object> AlreadyCheckedOutDocumentsLoadedDfd
    {
        // Created lazily per instance, so callers can await it before the load has started.
        get => alreadyCheckedOutDocumentsLoacdDfd ?? (alreadyCheckedOutDocumentsLoacdDfd = new TaskCompletionSource<object>());
    }


    public async Task LoadAlreadyCheckedOutDocuments()
    {
        var loaded = false;
        try
        {
            try
            {
                await DopViewModel.DatabaseObjectSetDfd.Task;
                await DopViewModel.DesignSetDfd.Task;
                await DopViewModel.PlatformSpecificPatchSetDfd.Task;
                if (DopViewModel.DatabaseSession == null)
                {
                    return;
                }

                // Queries by this computer's id.
                var checkedOutItems = await DopViewModel.DatabaseSession
                    .LoadCheckedOutDocuments(ComputerId);
                foreach (var item in checkedOutItems)
                {
                    // The handler is attached before the item is added, so a file change reported
                    // during the add still refreshes the grid.
                    item.AddFileChangedHandler(CheckOutDocument_RefreshCheckedOutDocumentsList, false);
                    item.CheckIfChanged();
                    AddCheckedOutDocument(item);
                }
                loaded = true;
            }
            catch (Exception ex)
            {
                loaded = false;
                LogManager.GetLogger(logType).Error("Load already checked out documents", ex);
            }
        }
        finally
        {
            // Runs in finally, so the deferred is settled on success, on the no-session early
            // return and on failure, with loaded telling which.
            AlreadyCheckedOutDocumentsLoadedDfd.TrySetDfd(this, LogLevel.Warn, null, loaded, "Load already checked out documents");
        }
    }

    /// <summary>
    /// Runs once, when the presenter first creates its document manager: brings the list of the
    /// documents checked out on this computer up to date, so that their files are watched and the
    /// user can check the changed ones in through the work menu.
    /// </summary>
    public async Task CheckInCheckedOutDocuments()
    {
        await LoadAlreadyCheckedOutDocuments();
    }

    public async Task OpenDocument()
    {
        // Exceptions are not suppressed, so failures from the session reach the caller.
        await ExecuteWithProgressIndicator(asyncFunc: OpenDocumentCore, withProgressIndicator: true, suppressExceptions: false);
    }

    private async Task OpenDocumentCore()
    {
        var guid = SelectedGuid;
        if (string.IsNullOrEmpty(guid))
        {
            return;
        }

        await DopViewModel.DatabaseSession.OpenDocument(guid);
    }

    public async Task CheckOutDocument()
    {
        await ExecuteWithProgressIndicator(asyncFunc: CheckOutDocumentCore, withProgressIndicator: true, suppressExceptions: false);
    }

    private async Task CheckOutDocumentCore()
    {
        var guid = SelectedGuid;
        if (string.IsNullOrEmpty(guid))
        {
            return;
        }

        // Waits for the initial load so the removal below and the later add cannot interleave with
        // entries still being filled in.
        await AlreadyCheckedOutDocumentsLoadedDfd.Task;
        // Clears any earlier entry for this guid, logging a warning when there was none.
        RemoveCheckedOutDocument(guid, true);

        // Item1 is the success flag, Item2 the local file name and Item3 an error message.
        var response = await DopViewModel.DatabaseSession
            .MakeCheckoutDemand(guid, ComputerId);
        var fileName = response.Item2;
        var errorMessage = response.Item3;
        if (response.Item1)
        {
            var item = new CheckedOutDocumentItem(guid, fileName);
            item.AddFileChangedHandler(CheckOutDocument_RefreshCheckedOutDocumentsList, false);
            AddCheckedOutDocument(item);
            await DopViewModel.RefreshDatabaseObject(true);
        }

        // The file opens only when there is no error text and a name was returned. Otherwise the
        // box is shown with whatever message came back. For example, success with "a.docx" and no
        // error opens a.docx.
        if (string.IsNullOrWhiteSpace(errorMessage) && !string.IsNullOrWhiteSpace(fileName))
        {
            DocumentManager.OpenFile(fileName);
        }
        else
        {
            VelrinexMessageBox.Show(MessageTitles.CheckOutTitle, errorMessage);
        }
    }


    private void CheckOutDocument_RefreshCheckedOutDocumentsList()
    {
        // Grid refresh is marshalled to the UI thread because the file-changed handler calls it
        // too.
        UIThread.Invoke(() =>
        {
            DevExpressHelper.RefreshData(DopViewModel.CheckedOutDocumentsGrid);
        }, false
        );
    }

    public async Task CheckInDocument()
    {
        await ExecuteWithProgressIndicator(asyncFunc: CheckInDocumentCore, withProgressIndicator: true, suppressExceptions: false);
    }

    private async Task CheckInDocumentCore()
    {
        var guid = SelectedGuid;
        if (string.IsNullOrEmpty(guid))
        {
            return;
        }

        var comment = CheckInDocument_PromptForComment();
        // An empty or blank comment cancels the check-in before any server call.
        if (string.IsNullOrWhiteSpace(comment))
        {
            return;
        }

        var response = await DopViewModel.DatabaseSession.MakeCheckinDemand(guid, comment);
        var message = response.Item2;
        // On success the entry is removed, so the lookup below normally finds one only when the
        // check-in did not succeed.
        if (response.Item1)
        {
            RemoveCheckedOutDocument(guid, true);
            await DopViewModel.RefreshDatabaseObject(true);
        }

        // No message means nothing to report, so the entry's changed state is left as is.
        if (string.IsNullOrWhiteSpace(message))
        {
            return;
        }

        var docItem = CheckedOutDocuments.FirstOrDefault(item => item.Guid == guid);
        if (docItem != null)
        {
            // Re-reads the file state and redraws the grid before the message is shown.
            docItem.CheckIfChanged();
            CheckOutDocument_RefreshCheckedOutDocumentsList();
        }
        VelrinexMessageBox.Show(MessageTitles.CheckInTitle, message);
    }

    private string CheckInDocument_PromptForComment()
    {
        throw new UnimplementedException(this, null, "Prompt for check in comment");
    }

    public async Task CancelCheckOut()
    {
        await ExecuteWithProgressIndicator(asyncFunc: CancelCheckOutCore, withProgressIndicator: true, suppressExceptions: false);
    }

    private async Task CancelCheckOutCore()
    {
        var docItem = SelectedCheckedOutDocument;
        if (docItem == null)
        {
            LogManager.GetLogger(logType).Warn("No checked out document item selected");
        }

        // With no checked-out entry selected it falls back to the view model's guid, and the path
        // passed below is then null.
        var guid = docItem?.Guid ?? SelectedGuid;
        if (string.IsNullOrEmpty(guid))
        {
            return;
        }

        if (!CancelCheckOut_Confirm())
        {
            return;
        }

        string errorMessage = null;
        // A synchronous call that reports its problem through errorMessage; the returned flag
        // alone decides whether the entry is removed.
        if (DopViewModel.DatabaseSession.CancelCheckout(guid, ref errorMessage, docItem?.Path))
        {
            RemoveCheckedOutDocument(guid, true);
            await DopViewModel.RefreshDatabaseObject(true);
        }

        // The message is shown whether or not the cancel succeeded.
        if (!string.IsNullOrWhiteSpace(errorMessage))
        {
            VelrinexMessageBox.Show(MessageTitles.CheckOutTitle, errorMessage);
        }
    }

    private bool CancelCheckOut_Confirm()
    {
        throw new UnimplementedException(this, null, "Confirm cancel checkout");
    }
    public void ShowDocumentHistory()
    {
        throw new UnimplementedException(this, null, "Show document history");
    }
    public void ExecuteWithProgressIndicator(
       Action action,
       bool withProgressIndicator = true,
       bool suppressExceptions = false
   )
    {
        // Synchronous overload; hands the action and flags to the view model unchanged.
        DopViewModel.ExecuteWithProgressIndicator(action, withProgressIndicator, suppressExceptions);
    }
    public async Task ExecuteWithProgressIndicator(
        Func<Task> asyncFunc,
        bool withProgressIndicator = true,
        bool suppressExceptions = false
    ) =>
        await DopViewModel.ExecuteWithProgressIndicator(
            asyncFunc: asyncFunc,
            withProgressIndicator: withProgressIndicator,
            suppressExceptions: suppressExceptions
        )
    ;
    /// <summary>
    /// Read afresh on every access, so a command uses whatever is selected when its Core method
    /// starts.
    /// </summary>
    public string SelectedGuid => DopViewModel.SelectedGuid;
    public string ComputerId => DopViewModel.ComputerId;
    public DatabaseObjectModel DatabaseObject => DopViewModel.DatabaseObject;

}
