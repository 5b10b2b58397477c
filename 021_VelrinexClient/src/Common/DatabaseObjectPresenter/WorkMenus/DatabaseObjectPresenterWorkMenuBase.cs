/*
 * Supplies the default behaviour for a database object's work menu: each menu action is routed to
 * the view model passed in at construction, and each is gated by a CanExecute check. The
 * constructor starts Reset(false) on the thread pool. Reset refills Items from
 * WorkMenuItemsInOrder and then runs Init, which reports its outcome through
 * InitializationFinishedDfd. Reset also reads that completion source to tell whether an earlier
 * initialization is still running. Check-in, check-out, cancel-edit and history checks block on
 * the data object's asynchronous CanBeEdited answer, while several other actions only log and show
 * a notice through NotImplemented.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Utils.Helpers;
using LogLevel = Common.Logging.LogLevel;

namespace Velrinex.Client.Common.DatabaseObjectPresenter.WorkMenus
{
    public abstract class DatabaseObjectPresenterWorkMenuBase : DatabaseObjectPresenterWorkMenuBaseShell
    {
        public const bool ShowNotImplementedFeatures = true;

        #region Properties

        /// <summary>
        /// Set once in the constructor and exposed through ViewModel, which every action and check
        /// below uses to reach the view model.
        /// </summary>
        private readonly DatabaseObjectPresenterViewModelBase viewModel;
        public DatabaseObjectPresenterViewModelBase ViewModel
        {
            get
            {
                return viewModel;
            }
        }

        #endregion

        public DatabaseObjectPresenterWorkMenuBase(DatabaseObjectPresenterViewModelBase databaseObjectPresenterViewModel)
        {
            this.viewModel = databaseObjectPresenterViewModel;

            // Initialization runs on the thread pool, so the constructor returns before Items is
            // filled and before Reset has created InitializationFinishedDfd.
            Task.Run(InitializeAsync);
        }

        /// <summary>
        /// Subclass hook called by Init after Items has been rebuilt.
        /// </summary>
        protected abstract Task InitImpl();

        private async Task InitializeAsync()
        {
            await this.Reset(false);
        }

        protected override void ActionsImpl()
        {
            this.NotImplemented();
        }

        public override bool CanExecuteActions()
        {
            return true;
        }

        protected override async Task AddNewImpl()
        {
            await this.ViewModel.AddNew();
        }

        public override bool CanExecuteAddNew()
        {
            return this.ViewModel.CanAddNew;
        }

        protected override void AttachDocumentImpl()
        {
            this.NotImplemented();
        }

        public override bool CanExecuteAttachDocument()
        {
            return true;
        }

        protected override void AttachFileImpl()
        {
            this.NotImplemented();
        }

        public override bool CanExecuteAttachFile()
        {
            return true;
        }

        protected override async Task CancelDocumentEditImpl()
        {
            await this.ViewModel.CancelCheckOut();
        }

        public override bool CanExecuteCancelDocumentEdit()
        {
            // Cancelling a check-out only applies in edit mode; outside it the check returns false
            // without calling CanBeEdited.
            var value = this.ViewModel.IsEditMode;

            if(value == false)
            {
                return false;
            }

            // AsyncHelper.Await blocks the calling thread until CanBeEdited completes, so this
            // synchronous check can return its answer directly.
            var result = AsyncHelper.Await(async () =>
            {
                return await ViewModel.DatabaseObject.CanBeEdited();
            });

            return result;
        }

        protected override async Task CheckInImpl()
        {
            await this.ViewModel.CheckInDocument();
        }

        /// <summary>
        /// Check-in needs edit mode, a checked-out selected row and a true CanBeEdited answer; the
        /// first condition that fails returns false and skips the later ones.
        /// </summary>
        public override bool CanExecuteCheckIn()
        {
            if (this.ViewModel.IsEditMode == false)
            {
                return false;
            }

            if (this.ViewModel.IsSelectedRowCheckedOut == false)
            {
                return false;
            }

            return AsyncHelper.Await(async () =>
            {
                return await ViewModel.DatabaseObject.CanBeEdited();
            });
        }

        protected override async Task CheckOutImpl()
        {
            await this.ViewModel.CheckOutDocument();
        }

        public override bool CanExecuteCheckOut()
        {
            // Check-out depends only on CanBeEdited, not on edit mode or the row's check-out
            // state.
            return AsyncHelper.Await(async () =>
            {
                return await ViewModel.DatabaseObject.CanBeEdited();
            });
        }

        protected override async Task DeleteImpl()
        {
            await this.ViewModel.Delete();
        }

        public override bool CanExecuteDelete()
        {
            return this.ViewModel.CanDelete;
        }

        protected override async Task EditImpl()
        {
            await ViewModel.Edit(null);
        }

        public override bool CanExecuteEdit()
        {
            return this.ViewModel.CanEdit;
        }

        protected override void ExportExcelImpl()
        {
            this.NotImplemented();
        }

        public override bool CanExecuteExportExcel()
        {
            return true;
        }

        protected override void HistoryImpl()
        {
            ViewModel.ShowDocumentHistory();
        }

        public override bool CanExecuteHistory()
        {
            // History is gated by the same CanBeEdited answer as check-out.
            return AsyncHelper.Await(async () =>
            {
                return await ViewModel.DatabaseObject.CanBeEdited();
            });
        }

        protected override void NewMailImpl()
        {
            this.NotImplemented();
        }

        public override bool CanExecuteNewMail()
        {
            return true;
        }

        protected override void PinImpl()
        {
            this.NotImplemented();
        }

        public override bool CanExecutePin()
        {
            return true;
        }

        protected override void PreviewImpl()
        {
            this.NotImplemented();
        }

        public override bool CanExecutePreview()
        {
            return true;
        }

        protected override void PrintImpl()
        {
            this.NotImplemented();
        }

        public override bool CanExecutePrint()
        {
            return true;
        }

        protected override void PrintDesignImpl()
        {
            this.NotImplemented();
        }

        public override bool CanExecutePrintDesign()
        {
            return true;
        }

        protected override void SendDocumentAsEMailImpl()
        {
            this.NotImplemented();
        }

        public override bool CanExecuteSendDocumentAsEMail()
        {
            return true;
        }

        protected override void SendEMailImpl()
        {
            this.NotImplemented();
        }

        public override bool CanExecuteSendEMail()
        {
            return true;
        }

        /// <summary>
        /// With no completion source yet (the first call from the constructor) or a finished one,
        /// the reset proceeds at once. If one is still pending, a soft reset returns without
        /// touching Items, while a hard reset waits for it first.
        /// </summary>
        public sealed override async Task Reset(bool hard = false)
        {
            if (this.InitializationFinishedDfd != null)
            {
                var task = this.InitializationFinishedDfd.Task;

                if (!(task.IsCompleted || task.IsCanceled || task.IsFaulted))
                {
                    if (hard == false)
                    {
                        return;
                    }

                    await this.InitializationFinishedDfd.Task;
                }
            }

            // A fresh completion source is created before Items is touched, so anyone reading it
            // afterwards sees this run, which Init later completes.
            this.InitializationFinishedDfd = new TaskCompletionSource<object>();

            {
                // Clearing before AddAll keeps a repeated reset from duplicating the menu entries.
                this.Items.Clear();

                var actions = this.WorkMenuItemsInOrder;
                this.Items.AddAll(actions);
            }

            this.Init();
        }

        #region Initialization Finished DFD

        /// <summary>
        /// Completed by Init with its success flag; Reset inspects its state to detect an
        /// initialization still in progress.
        /// </summary>
        public TaskCompletionSource<object> InitializationFinishedDfd { get; protected set; }

        /// <summary>
        /// The finally block resolves InitializationFinishedDfd at Warn level with the success flag
        /// whether InitImpl returns or throws, so waiters are never left pending. An exception is
        /// logged, then rethrown to Reset's caller.
        /// </summary>
        private void Init()
        {
            bool success = false;

            try
            {
                this.InitImpl();

                success = true;

                return;
            }
            catch (Exception e)
            {
                success = false;
                this.LogException(e);
                throw;
            }
            finally
            {
                this.InitializationFinishedDfd.TrySetDfd(this, LogLevel.Warn, null, success);
            }
        }
        #endregion

        #region Messages

        /// <summary>
        /// CallerMemberName fills callerFnName with the calling method's name, for example
        /// AttachFileImpl, so the NOT_IMPLEMENTED trace names the action; the user also sees the
        /// NotImplemented notification.
        /// </summary>
        protected void NotImplemented([CallerMemberName]string callerFnName = null)
        {
            this.Log(Trace.NOT_IMPLEMENTED, null, callerFnName);
            NotificationHelper.Show(null, Messages.NotImplemented);
        }

        /// <summary>
        /// Only writes a NOT_SUPPORTED trace with a new ForStackTraceException passed along; unlike
        /// NotImplemented it shows no notification.
        /// </summary>
        protected void NotSupported([CallerMemberName]string callerFnName = null)
        {
            this.Log(Trace.NOT_SUPPORTED, new ForStackTraceException(), callerFnName);
        }
        #endregion
    }
}
