/*
 * Adapts the shared database-object work menu to a detail view. It exposes the detail view's view
 * model through a typed property, reports clipboard copy and select-all as unavailable by
 * returning false, and finishes initialisation at once with an already completed task.
 */
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DatabaseObjectPresenter;
using Velrinex.Client.Common.DatabaseObjectPresenter.WorkMenus;
using System.Threading.Tasks;
using System.Windows.Interop;
using Velrinex.Database;

namespace Velrinex.Client.Common.DetailView.Instruments
{
    public class DetailViewWorkMenu : DatabaseObjectPresenterWorkMenuBase
    {
        /// <summary>
        /// Hides the base property and casts the same object, so it throws InvalidCastException if
        /// the base view model is not a DetailViewViewModel.
        /// </summary>
        public new DetailViewViewModel ViewModel => (DetailViewViewModel)( base.ViewModel);

        public DetailViewWorkMenu(
            DetailViewViewModel detailViewViewModel)
            : base(detailViewViewModel)
        {
        }

        protected override void CopyToClipboardImpl()
        {
            this.LogError("Not implemented.");
        }

        public override bool CanExecuteCopyToClipboard()
        {
            return false;
        }

        protected override void SelectAllImpl()
        {
            this.LogError("Not implemented.");
        }

        public override bool CanExecuteSelectAll()
        {
            return false;
        }

        protected override Task InitImpl()
        {
            this.LogDebug("Not yet implemented");
            return Task.CompletedTask;
        }
    }
}
