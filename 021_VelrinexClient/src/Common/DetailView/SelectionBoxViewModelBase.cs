/*
 * Gives a selection box view model eight commands, each built on first read and then cached. Each
 * command pairs a handler with a CanExecute predicate, and the handler calls a subclass Impl
 * method only when that predicate returns true. Enter, search and tab use Task-returning Impl
 * methods awaited inside async void handlers. Subclasses that leave an action out can call
 * NotImplemented or NotSupported, which send a report to TechInfo naming the calling member.
 */
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Utility;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.DetailView
{
    public abstract class SelectionBoxViewModelBase: ModelBase
    {
        /// <summary>
        /// Each field stays null until its property is first read, and then holds the one command
        /// that property returns from then on.
        /// </summary>
        private RelayCommand addNewCommand;
        private RelayCommand clearValueCommand;
        private RelayCommand dropDownCommand;
        private RelayCommand enterPressedCommand;
        private RelayCommand infoCommand;
        private RelayCommand lostFocusCommand;
        private RelayCommand searchCommand;
        private RelayCommand tabPressedCommand;

        /// <summary>
        /// The ?? builds the command only on first access and returns that same instance
        /// afterwards, so every binding shares one command and one CanExecute predicate.
        /// </summary>
        public RelayCommand AddNewCommand => addNewCommand ?? (addNewCommand = new RelayCommand(AddNewHandler, CanExecuteAddNew));

        public void AddNewHandler()
        {
            // The handler is public and can be called directly rather than through the command, so
            // it checks the predicate again before acting.
            if (CanExecuteAddNew())
            {
                AddNewImpl();
            }
        }

        protected abstract void AddNewImpl();
        public abstract bool CanExecuteAddNew();

        public RelayCommand ClearValueCommand => clearValueCommand ?? (clearValueCommand = new RelayCommand(ClearValueHandler, CanExecuteClearValue));

        public void ClearValueHandler()
        {
            if(CanExecuteClearValue())
            {
                ClearValueImpl();
            }
        }

        protected abstract void ClearValueImpl();
        public abstract bool CanExecuteClearValue();

        public RelayCommand DropDownCommand => dropDownCommand ?? (dropDownCommand = new RelayCommand(DropDownHandler, CanExecuteDropDown));

        public void DropDownHandler()
        {
            if (CanExecuteDropDown())
            {
                DropDownImpl();
            }
        }

        protected abstract void DropDownImpl();
        public abstract bool CanExecuteDropDown();

        public RelayCommand EnterPressedCommand => enterPressedCommand ?? (enterPressedCommand = new RelayCommand(EnterPressedHandler, CanExecuteEnterPressed));

        /// <summary>
        /// Because this is async void, control goes back to the caller at the first await that has
        /// not finished. The caller therefore cannot wait on or observe the completion of
        /// EnterPressedImpl.
        /// </summary>
        public async void EnterPressedHandler()
        {
            if (CanExecuteEnterPressed())
            {
                await EnterPressedImpl();
            }
        }

        protected abstract Task EnterPressedImpl();
        public abstract bool CanExecuteEnterPressed();

        public RelayCommand InfoCommand => infoCommand ?? (infoCommand = new RelayCommand(InfoHandler, CanExecuteInfo));

        public void InfoHandler()
        {
            if(CanExecuteInfo())
            {
                InfoImpl();
            }
        }

        protected abstract void InfoImpl();
        public abstract bool CanExecuteInfo();

        public RelayCommand LostFocusCommand => lostFocusCommand ?? (lostFocusCommand = new RelayCommand(LostFocusHandler, CanExecuteLostFocus));

        public void LostFocusHandler()
        {
            if (CanExecuteLostFocus())
            {
                LostFocusImpl();
            }
        }

        protected abstract void LostFocusImpl();
        public abstract bool CanExecuteLostFocus();

        public RelayCommand SearchCommand => searchCommand ?? (searchCommand = new RelayCommand(SearchHandler, CanExecuteSearch));

        /// <summary>
        /// Same async void pattern as EnterPressedHandler: the search runs on after the caller has
        /// already returned.
        /// </summary>
        public async void SearchHandler()
        {
            if (CanExecuteSearch())
            {
                await SearchImpl();
            }
        }

        protected abstract Task SearchImpl();
        public abstract bool CanExecuteSearch();

        public RelayCommand TabPressedCommand => tabPressedCommand ?? (tabPressedCommand = new RelayCommand(TabPressedHandler, CanExecuteTabPressed));

        public async void TabPressedHandler()
        {
            if (CanExecuteTabPressed())
            {
                await TabPressedImpl();
            }
        }

        protected abstract Task TabPressedImpl();
        public abstract bool CanExecuteTabPressed();

        /// <summary>
        /// CallerMemberName supplies the name of the override that made the call, so the report
        /// identifies which action is missing.
        /// </summary>
        protected void NotImplemented([CallerMemberName] string callerFnName = null)
        {
            TechInfo.HandleTechInfo_(this, "NOT IMPLEMENTED", null, callerFnName);
        }

        protected void NotSupported([CallerMemberName] string callerFnName = null)
        {
            // Unlike NotImplemented, which passes null, this passes a newly created
            // ForStackTraceException along with the report.
            TechInfo.HandleTechInfo_(this, "NOT SUPPORTED", new ForStackTraceException(), callerFnName);
        }
    }
}
