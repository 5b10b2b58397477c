/*
 * Serves a grid used as a picker and hands the choice to callers through a lazily created
 * TaskCompletionSource. A row double-click completes that source with the selected GUID, or with
 * the selected GUIDs in multi-selection mode. Closing the page, calling reset or disposing the
 * model cancels the pending source. The source is shared state: once it is completed or canceled
 * it stays that way until ResetResultSelectedDfd drops it, and reading it after disposal throws.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Types;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;

namespace Velrinex.Client.Common.Grid
{
    /****************************************************************************/

    public class SelectionGridViewModel : GridViewModel
    {
        /// <summary>
        /// A selection grid: several rows may be chosen when multiSelection is true.
        /// </summary>
        public SelectionGridViewModel(bool multiSelection) : base(multiSelection ? GridType.MultiSelection : GridType.Selection)
        {
        }

        /****************************************************************************/

        public class SelectionFieldNames : GridViewModel.PropertyNames
        {
            public const String FieldNameForSelection = "FieldNameForSelection";
            public const string MaxRecordsTmp = nameof(MaxRecordsTmp);
            public const String SelectedField = nameof(SelectedField);
            public const String SelectedFields = nameof(SelectedFields);

            public const String SelectedGuidField = nameof(SelectedGuidField);
            public const String SelectedGuidFields = nameof(SelectedGuidFields);
        }
        /****************************************************************************/
        /// <summary>
        /// Lazy Async proberty to await in after the form was closed
        /// </summary>
        private TaskCompletionSource<object> resultSelecteDfd = null;
        /// <summary>
        /// True only when the constructor was called with multiSelection set, because that is what
        /// sets GridType.MultiSelection.
        /// </summary>
        public bool IsMultiSelection => Type == GridType.MultiSelection;

        public TaskCompletionSource<object> ResultSelectedDfd
        {
            get
            {
                IsPageCheckedOrThrow();
                // Created on first read, and the same instance is returned until a reset, so every
                // awaiter observes the same single outcome.
                return resultSelecteDfd ?? (resultSelecteDfd = new());
            }
        }

        public void ResetResultSelectedDfd()
        {
            // Cancels before dropping the reference, so anyone awaiting the old task is released
            // instead of waiting forever.
            CancelSelection();
            resultSelecteDfd = null;
        }

        /****************************************************************************/

        protected async override void DoubleClickHandlerImpl()
        {
            // Passes the same DoubleClickRow name that ClickDoubleClickCommandAsync compares
            // against, so its guard matches.
            await ClickDoubleClickCommandAsync(Form.Page.FormPageCommands.DoubleClickRow);
        }

        /****************************************************************************/

        public override bool CanExecuteDoubleClick()
        {
            // Double-click picking is turned off for child-selection grid types.
            return (!Type.IsChildSelection());
        }

        /****************************************************************************/

        protected override void PageClosedImpl()
        {
            // Closing without a choice cancels the pending task, so awaiting it throws
            // TaskCanceledException.
            CancelSelection();
        }

        /****************************************************************************/

        protected override Boolean IsPlatformSpecificPatchResetable
        {
            get
            {
                return true;
            }
        }

        public void CancelSelection()
        {
            if (resultSelecteDfd is not null)
            {
                // SetCanceled throws on an already finished task, so a task that already has a
                // result is left untouched.
                if (!resultSelecteDfd.Task.IsCompleted)
                {
                    resultSelecteDfd.SetCanceled();
                }
            }
        }

        /// <summary>
        /// The selection can only be asked for while the model is not disposed.
        /// </summary>
        private void IsPageCheckedOrThrow()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        /// <summary>
        /// The commands of the selection page.
        /// </summary>
        private SelectionForm Form { get; } = new SelectionForm();

        /// <summary>
        /// A double click on a row hands the choice back: the selected rows' GUIDs for a multi
        /// selection, else the selected row's GUID.
        /// </summary>
        private Task ClickDoubleClickCommandAsync(string command)
        {
            // Does nothing when no row is selected, even in multi-selection mode.
            if (command == Form.Page.FormPageCommands.DoubleClickRow && SelectedGuid != null)
            {
                // TrySetResult ignores later double-clicks, so the first choice wins until a
                // reset. Reading ResultSelectedDfd throws once the model is disposed.
                ResultSelectedDfd.TrySetResult(IsMultiSelection ? SelectedGuids : SelectedGuid);
            }

            return Task.CompletedTask;
        }

        private class SelectionForm
        {
            public SelectionPage Page { get; } = new SelectionPage();
        }

        private class SelectionPage
        {
            public SelectionPageCommands FormPageCommands { get; } = new SelectionPageCommands();
        }

        private class SelectionPageCommands
        {
            /// <summary>
            /// Returns its own name, so the check in ClickDoubleClickCommandAsync is a plain string
            /// equality.
            /// </summary>
            public string DoubleClickRow => nameof(DoubleClickRow);
        }

        /****************************************************** Dispose **************************************************/

        private bool disposed = false;

        protected override void Dispose(Boolean managed)
        {
            // Repeated Dispose calls return without doing anything.
            if (disposed)
            {
                return;
            }
            try
            {
                if (managed)
                {
                    CancelSelection();
                }
                // Set before the base cleanup, so any later read of ResultSelectedDfd throws
                // ObjectDisposedException.
                disposed = true;
            }
            finally
            {
                // The base cleanup runs even if cancelling throws.
                base.Dispose(managed);
            }
        }
    }
    /********************************************************************************************************/
}
