/*
 * Defines an abstract work menu in which each action is split into a body supplied by a subclass
 * (the ...Impl method) and an availability test also supplied by the subclass (CanExecute...). For
 * every action except Pin, the base class lazily builds one RelayCommand that pairs a public
 * handler with that test. Every handler checks the test again before calling the body, so direct
 * calls to a handler are guarded the same way as command execution. Bodies that return a Task are
 * awaited from async void handlers. WorkMenuItemsInOrder turns the commands into an ordered
 * sequence of menu items, and four of those entries take their commands from static helper classes
 * that receive this instance.
 */
using Velrinex.Client.Common.Utility;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Common.DatabaseObjectPresenter.WorkMenus
{
    /// <summary>
    /// Subclasses implement every abstract pair. The CanExecute methods are public, so callers
    /// outside the class can query availability without going through a command.
    /// </summary>
    public abstract class DatabaseObjectPresenterWorkMenuBaseShell : WorkMenu
    {
        /// <summary>
        /// Each action pairs a body with its availability test. Bodies that return Task (AddNew,
        /// CancelDocumentEdit, CheckIn, CheckOut, Delete, Edit) are awaited by their handlers; the
        /// rest run synchronously.
        /// </summary>
        protected abstract void ActionsImpl();
        public abstract bool CanExecuteActions();

        protected abstract Task AddNewImpl();
        public abstract bool CanExecuteAddNew();

        protected abstract void AttachDocumentImpl();
        public abstract bool CanExecuteAttachDocument();

        protected abstract void AttachFileImpl();
        public abstract bool CanExecuteAttachFile();

        protected abstract Task CancelDocumentEditImpl();
        public abstract bool CanExecuteCancelDocumentEdit();

        protected abstract Task CheckInImpl();
        public abstract bool CanExecuteCheckIn();

        protected abstract Task CheckOutImpl();
        public abstract bool CanExecuteCheckOut();

        protected abstract void CopyToClipboardImpl();
        public abstract bool CanExecuteCopyToClipboard();

        protected abstract Task DeleteImpl();
        public abstract bool CanExecuteDelete();

        protected abstract Task EditImpl();
        public abstract bool CanExecuteEdit();

        protected abstract void ExportExcelImpl();
        public abstract bool CanExecuteExportExcel();

        protected abstract void HistoryImpl();
        public abstract bool CanExecuteHistory();

        protected abstract void NewMailImpl();
        public abstract bool CanExecuteNewMail();

        protected abstract void PinImpl();
        public abstract bool CanExecutePin();

        protected abstract void PreviewImpl();
        public abstract bool CanExecutePreview();

        protected abstract void PrintImpl();
        public abstract bool CanExecutePrint();

        protected abstract void PrintDesignImpl();
        public abstract bool CanExecutePrintDesign();

        protected abstract void SelectAllImpl();
        public abstract bool CanExecuteSelectAll();

        protected abstract void SendDocumentAsEMailImpl();
        public abstract bool CanExecuteSendDocumentAsEMail();
        
        protected abstract void SendEMailImpl();
        public abstract bool CanExecuteSendEMail();

        /// <summary>
        /// Nothing here runs until the sequence is enumerated, and each enumeration creates fresh
        /// WorkMenuItem objects in the order of the yield statements below. Each command property
        /// is read during enumeration, so cached commands come back as the same instances every
        /// time, while the four helper-backed commands are fetched anew from their helpers on each
        /// pass.
        /// </summary>
        public IEnumerable<WorkMenuItem> WorkMenuItemsInOrder
        {
            get
            {
                // The first argument is the item's own key string, written out here rather than
                // taken from CommandNames.
                yield return new WorkMenuItem("Actions", IconList.Actions, ActionsCommand);
                yield return new WorkMenuItem("AddNew", IconList.AddNew, AddNewCommand);
                yield return new WorkMenuItem("AttachDocument", string.Empty, AttachDocumentCommand);
                yield return new WorkMenuItem("AttachFile", string.Empty, AttachFileCommand);
                // CancelCheckOut, CheckInDocument and CheckOutDocument use the helper-provided
                // commands rather than CancelDocumentEditCommand, CheckInCommand and
                // CheckOutCommand. As a result, the code that runs for these three items is
                // decided by those helpers, not by the handlers in this class.
                yield return new WorkMenuItem("CancelCheckOut", IconList.UndoCheckOut, CancelCheckOutCommand);
                yield return new WorkMenuItem("CheckInDocument", IconList.CheckIn, CheckInDocumentCommand);
                yield return new WorkMenuItem("CheckOutDocument", IconList.CheckOut, CheckOutDocumentCommand);
                yield return new WorkMenuItem("CopyToClipboard", IconList.Copy, CopyToClipboardCommand);
                yield return new WorkMenuItem("Delete", IconList.Delete, DeleteCommand);
                yield return new WorkMenuItem("Edit", IconList.Edit, EditCommand);
                yield return new WorkMenuItem("ExportExcel", IconList.ExportExcel, ExportExcelCommand);
                // Likewise uses the helper-provided ShowDocumentHistoryCommand, not
                // HistoryCommand.
                yield return new WorkMenuItem("ShowDocumentHistory", IconList.DocumentHistory, ShowDocumentHistoryCommand);
                yield return new WorkMenuItem("NewMail", IconList.NewMail, NewMailCommand);
                yield return new WorkMenuItem("Preview", IconList.Preview, PreviewCommand);
                yield return new WorkMenuItem("Print", IconList.Print, PrintCommand);
                yield return new WorkMenuItem("PrintDesign", IconList.PrintPreview, PrintDesignCommand);
                yield return new WorkMenuItem("SelectAll", IconList.SelectAll, SelectAllCommand);
                yield return new WorkMenuItem("SendDocumentAsEMail", IconList.SendEmail, SendDocumentAsEMailCommand);
                yield return new WorkMenuItem("SendEMail", string.Empty, SendEMailCommand);
            }
        }

        /// <summary>
        /// Created by ??= on the first read of ActionsCommand and then reused, so every binding to
        /// the property shares one command object; the same pattern backs each cached command
        /// below.
        /// </summary>
        private RelayCommand _actionsCommand;
        public RelayCommand ActionsCommand
            => _actionsCommand ??= new RelayCommand(ActionsHandler, CanExecuteActions);
        /// <summary>
        /// Checks CanExecuteActions again even though the command was built with it. The handler is
        /// public and can be called directly, and availability may have changed between the
        /// command's check and execution.
        /// </summary>
        public void ActionsHandler()
        {
            if (!CanExecuteActions()) return;
            ActionsImpl();
        }

        private RelayCommand _addNewCommand;
        public RelayCommand AddNewCommand
            => _addNewCommand ??= new RelayCommand(AddNewHandler, CanExecuteAddNew);
        /// <summary>
        /// Because this is async void, the caller regains control at the first incomplete await in
        /// AddNewImpl and cannot wait for completion. A second invocation can therefore start while
        /// the first is still running, unless CanExecuteAddNew returns false in the meantime.
        /// </summary>
        public async void AddNewHandler()
        {
            if (!CanExecuteAddNew()) return;
            await AddNewImpl();
        }

        private RelayCommand _attachDocumentCommand;
        public RelayCommand AttachDocumentCommand
            => _attachDocumentCommand ??= new RelayCommand(AttachDocumentHandler, CanExecuteAttachDocument);
        public void AttachDocumentHandler()
        {
            if (!CanExecuteAttachDocument()) return;
            AttachDocumentImpl();
        }

        private RelayCommand _attachFileCommand;
        public RelayCommand AttachFileCommand
            => _attachFileCommand ??= new RelayCommand(AttachFileHandler, CanExecuteAttachFile);
        public void AttachFileHandler()
        {
            if (!CanExecuteAttachFile()) return;
            AttachFileImpl();
        }

        private RelayCommand _cancelDocumentEditCommand;
        public RelayCommand CancelDocumentEditCommand
            => _cancelDocumentEditCommand ??= new RelayCommand(CancelDocumentEditHandler, CanExecuteCancelDocumentEdit);
        public async void CancelDocumentEditHandler()
        {
            if (!CanExecuteCancelDocumentEdit()) return;
            await CancelDocumentEditImpl();
        }

        /// <summary>
        /// Not cached: each read calls the helper with this menu, so whether repeated reads yield
        /// the same command depends on that helper.
        /// </summary>
        public RelayCommand CancelCheckOutCommand
            => DetailCheckOutHandler.GetCancelCheckOutCommand(this);

        private RelayCommand _checkInCommand;
        public RelayCommand CheckInCommand
            => _checkInCommand ??= new RelayCommand(CheckInHandler, CanExecuteCheckIn);
        public async void CheckInHandler()
        {
            if (!CanExecuteCheckIn()) return;
            await CheckInImpl();
        }

        /// <summary>
        /// Reads the helper on every access, like CancelCheckOutCommand; CheckOutDocumentCommand
        /// below does the same with the same helper class.
        /// </summary>
        public RelayCommand CheckInDocumentCommand
            => DetailCheckOutDocumentHandler.GetCheckInCommand(this);

        private RelayCommand _checkOutCommand;
        public RelayCommand CheckOutCommand
            => _checkOutCommand ??= new RelayCommand(CheckOutHandler, CanExecuteCheckOut);
        /// <summary>
        /// The Task returned by CheckOutImpl is awaited. An exception thrown after the first
        /// await is not returned to the caller; it surfaces on the synchronization context.
        /// </summary>
        public async void CheckOutHandler()
        {
            if (!CanExecuteCheckOut()) return;
            await CheckOutImpl();
        }

        public RelayCommand CheckOutDocumentCommand
            => DetailCheckOutDocumentHandler.GetCheckOutCommand(this);

        private RelayCommand _copyToClipboardCommand;
        public RelayCommand CopyToClipboardCommand
            => _copyToClipboardCommand ??= new RelayCommand(CopyToClipboardHandler, CanExecuteCopyToClipboard);
        public void CopyToClipboardHandler()
        {
            if (!CanExecuteCopyToClipboard()) return;
            CopyToClipboardImpl();
        }
        
        private RelayCommand _deleteCommand;
        public RelayCommand DeleteCommand
            => _deleteCommand ??= new RelayCommand(DeleteHandler, CanExecuteDelete);
        /// <summary>
        /// The guard runs synchronously before DeleteImpl starts. Once DeleteImpl awaits, the
        /// handler returns, so the command's execution appears finished while the delete continues.
        /// </summary>
        public async void DeleteHandler()
        {
            if (!CanExecuteDelete()) return;
            await DeleteImpl();
        }
        
        private RelayCommand _editCommand;
        public RelayCommand EditCommand
            => _editCommand ??= new RelayCommand(EditHandler, CanExecuteEdit);
        public async void EditHandler()
        {
            if (!CanExecuteEdit()) return;
            await EditImpl();
        }

        private RelayCommand _exportExcelCommand;
        public RelayCommand ExportExcelCommand
            => _exportExcelCommand ??= new RelayCommand(ExportExcelHandler, CanExecuteExportExcel);
        public void ExportExcelHandler()
        {
            if (!CanExecuteExportExcel()) return;
            ExportExcelImpl();
        }

        private RelayCommand _historyCommand;
        public RelayCommand HistoryCommand
            => _historyCommand ??= new RelayCommand(HistoryHandler, CanExecuteHistory);
        public void HistoryHandler()
        {
            if (!CanExecuteHistory()) return;
            HistoryImpl();
        }

        /// <summary>
        /// Supplied on every read by a helper that receives this menu, as with the check-out
        /// commands.
        /// </summary>
        public RelayCommand ShowDocumentHistoryCommand
            => LotusNotesDetailDocumentHandler.GetHistoryCommand(this);

        private RelayCommand _newMailCommand;
        public RelayCommand NewMailCommand
            => _newMailCommand ??= new RelayCommand(NewMailHandler, CanExecuteNewMail);
        public void NewMailHandler()
        {
            if (!CanExecuteNewMail()) return;
            NewMailImpl();
        }

        /// <summary>
        /// Pin has no RelayCommand in this class and no menu entry, so PinHandler is its only entry
        /// point here. It applies the same CanExecutePin guard before calling PinImpl.
        /// </summary>
        public void PinHandler()
        {
            if (!CanExecutePin()) return;
            PinImpl();
        }

        private RelayCommand _previewCommand;
        public RelayCommand PreviewCommand
            => _previewCommand ??= new RelayCommand(PreviewHandler, CanExecutePreview);
        public void PreviewHandler()
        {
            if (!CanExecutePreview()) return;
            PreviewImpl();
        }

        private RelayCommand _printCommand;
        public RelayCommand PrintCommand
            => _printCommand ??= new RelayCommand(PrintHandler, CanExecutePrint);
        public void PrintHandler()
        {
            if (!CanExecutePrint()) return;
            PrintImpl();
        }

        private RelayCommand _printDesignCommand;
        public RelayCommand PrintDesignCommand
            => _printDesignCommand ??= new RelayCommand(PrintDesignHandler, CanExecutePrintDesign);
        public void PrintDesignHandler()
        {
            if (!CanExecutePrintDesign()) return;
            PrintDesignImpl();
        }

        private RelayCommand _selectAllCommand;
        public RelayCommand SelectAllCommand
            => _selectAllCommand ??= new RelayCommand(SelectAllHandler, CanExecuteSelectAll);
        public void SelectAllHandler()
        {
            if (!CanExecuteSelectAll()) return;
            SelectAllImpl();
        }
        
        /// <summary>
        /// Backs SendDocumentAsEMailCommand; the similarly named _sendMailCommand below backs
        /// SendEMailCommand, so match each field to its property when editing.
        /// </summary>
        private RelayCommand _sendDocumentMailCommand;
        public RelayCommand SendDocumentAsEMailCommand
            => _sendDocumentMailCommand ??= new RelayCommand(SendDocumentAsEMailHandler, CanExecuteSendDocumentAsEMail);
        public void SendDocumentAsEMailHandler()
        {
            if (!CanExecuteSendDocumentAsEMail()) return;
            SendDocumentAsEMailImpl();
        }

        private RelayCommand _sendMailCommand;
        public RelayCommand SendEMailCommand
            => _sendMailCommand ??= new RelayCommand(SendEMailHandler, CanExecuteSendEMail);
        public void SendEMailHandler()
        {
            if (!CanExecuteSendEMail()) return;
            SendEMailImpl();
        }
        
        /// <summary>
        /// String constants whose values equal their own member names through nameof; for example,
        /// CheckIn is "CheckIn", so renaming a constant also changes the value every consumer
        /// compares against. The set mirrors the twenty abstract actions, Pin included, rather than
        /// the item keys used in WorkMenuItemsInOrder.
        /// </summary>
        public static class CommandNames
        {
            public const string Actions = nameof(Actions);
            public const string AddNew = nameof(AddNew);
            public const string AttachDocument = nameof(AttachDocument);
            public const string AttachFile = nameof(AttachFile);
            public const string CancelDocumentEdit = nameof(CancelDocumentEdit);
            public const string CheckIn = nameof(CheckIn);
            public const string CheckOut = nameof(CheckOut);
            public const string CopyToClipboard = nameof(CopyToClipboard);
            public const string Delete = nameof(Delete);
            public const string Edit = nameof(Edit);
            public const string ExportExcel = nameof(ExportExcel);
            public const string History = nameof(History);
            public const string NewMail = nameof(NewMail);
            public const string Pin = nameof(Pin);
            public const string Preview = nameof(Preview);
            public const string Print = nameof(Print);
            public const string PrintDesign = nameof(PrintDesign);
            public const string SelectAll = nameof(SelectAll);

            public const string SendDocumentAsEMail = nameof(SendDocumentAsEMail);
            public const string SendEMail = nameof(SendEMail);
        }
    }
}
