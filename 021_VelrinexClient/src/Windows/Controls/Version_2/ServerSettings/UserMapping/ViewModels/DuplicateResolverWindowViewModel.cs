/*
 * Walks the items of a duplicate check one at a time, shows only those that need resolution, and
 * records the user's choice through three commands. The constructor counts pending items and calls
 * MoveNext to select the first. Each handler resolves ActualItem and then calls MoveNext, which
 * advances an index, skips settled items and raises CloseWindow once the list is used up. With
 * DoThisForAll set, a handler keeps reapplying itself until the end.
 */
using DevExpress.Mvvm;
using Velrinex.Client.Common.Utils;
using System;
using System.Linq;

namespace Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping.ViewModels
{
    public class DuplicateResolverWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Position among the items that need resolution. It starts at -1, so the first shown item
        /// becomes 0 and HeaderText shows it as 1.
        /// </summary>
        private int _cur = -1;
        /// <summary>
        /// Index into ResultItems over every item, settled or not. It starts at -1, so the first
        /// MoveNext reaches index 0.
        /// </summary>
        private int _actTotal = -1;
        /// <summary>
        /// Set only in the constructor, so items resolved later do not change it.
        /// </summary>
        private int _total;
        private DuplicateCheckResult _entries;
        private bool _doThisForAll;

        private DuplicateCheckResult _duplicateCheckResult;

        public bool DoThisForAll
        {
            get => _doThisForAll;
            set => _doThisForAll = value;
        }

        public DuplicateCheckResult DuplicateCheckResult
        {
            get => _duplicateCheckResult;
            set => _duplicateCheckResult = value;
        }

        private DuplicateCheckResultItem _actItem;

        public DuplicateCheckResultItem ActualItem
        {
            get => _actItem;
            set => _actItem = value;
        }

        private DelegateCommand _cancelCommand;

        public DelegateCommand CancelCommand
        {
            get => _cancelCommand;
            set => _cancelCommand = value;
        }

        private DelegateCommand _renameCommand;

        public DelegateCommand RenameCommand
        {
            get => _renameCommand;
            set => _renameCommand = value;
        }

        private DelegateCommand _mapToExistingCommand;

        public DelegateCommand MapToExistingCommand
        {
            get => _mapToExistingCommand;
            set => _mapToExistingCommand = value;
        }

        private event Action _closeWindow;

        public event Action CloseWindow { add => _closeWindow += value; remove => _closeWindow -= value; }

        public string TitleText => string.Format(Properties.Resources.tx_duplicate_resolving, _entries.ResultItems.Count);

        /// <summary>
        /// With 5 items of which 2 need resolution, _total is 2. This then shows 1 and later 2 as
        /// _cur steps past the skipped items.
        /// </summary>
        public string HeaderText => string.Format(Properties.Resources.tx_curr_proc, _cur + 1, _total);

        public string ActUserName => ActualItem.VelrinexUser.Name;

        public DuplicateResolverWindowViewModel(DuplicateCheckResult duplicateCheckResult)
        {
            _entries = duplicateCheckResult;
            CancelCommand = new DelegateCommand(() => Cancel());
            RenameCommand = new DelegateCommand(() => Rename());
            MapToExistingCommand = new DelegateCommand(() => MapToExisting());
            _total = _entries.ResultItems.Count(i => i.NeedsResolution);
            MoveNext();
        }

        public void Cancel()
        {
            ActualItem.Resolution = DuplicateResolutions.Cancel;
            ActualItem.NeedsResolution = false;
            MoveNext();
            // Checked after MoveNext, so the repeat begins at the next pending item rather than
            // redoing the one just resolved.
            if (DoThisForAll)
            {
                RepeatForRemaining(() => Cancel());
            }
        }

        public void Rename()
        {
            _entries.RenameItem(ActualItem);
            MoveNext();
            if (DoThisForAll)
            {
                RepeatForRemaining(() => Rename());
            }
        }

        public void MapToExisting()
        {
            ActualItem.Resolution = DuplicateResolutions.MapToExisting;
            ActualItem.NeedsResolution = false;
            MoveNext();
            if (DoThisForAll)
            {
                RepeatForRemaining(() => MapToExisting());
            }
        }

        private void RepeatForRemaining(Action a)
        {
            // Each call resolves one item and moves on, so the loop stops once MoveNext has passed
            // the last item.
            while (!IsFinished())
            {
                a.Invoke();
            }
        }

        bool IsFinished()
        {
            // True once the index is past the last item; an empty list is finished on the first
            // MoveNext.
            return _entries.ResultItems.Count <= _actTotal;
        }

        private void MoveNext()
        {
            _actTotal++;
            if (IsFinished())
            {
                Action act = _closeWindow;
                if (act != null)
                {
                    act();
                }
                return;
            }
            ActualItem = _entries.ResultItems[_actTotal];
            // Settled items are skipped by recursing, without changing _cur or raising
            // notifications.
            if (!ActualItem.NeedsResolution)
            {
                MoveNext();
                return;
            }
            _cur++;
            RaisePropertiesChanged("", "");
        }
    }
}
