using System;

using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Utility;

namespace Velrinex.Client.Controls.Dashboard.ViewModels
{
    public class TileControlViewModel : ModelBase
    {
        #region Variables

        private bool _DesignMode;
        private RelayCommand _ClickCommand;
        private RelayCommand _DeleteCommand;
        private RelayCommand _EditCommand;
        private string _GroupHeader;
        private string _Guid;
        private bool _IsFlowBreak;
        private string _TileName;
        private Tiles.TileViewModelBase _TileViewModel;

        #endregion

        #region Properties

        /// <summary>
        /// Commands are created on first access and then reused, so bindings always see the same
        /// instance.
        /// </summary>
        public RelayCommand ClickCommand => _ClickCommand ?? ( _ClickCommand = new RelayCommand(ExecuteClick, CanExecuteClick) );
        public RelayCommand DeleteCommand => _DeleteCommand ?? ( _DeleteCommand = new RelayCommand(ExecuteDelete, CanExecuteDelete) );
        /// <summary>
        /// Editing is always allowed, unlike click and delete, which ask the tile view model.
        /// </summary>
        public RelayCommand EditCommand => _EditCommand ?? ( _EditCommand = new RelayCommand(ExecuteEdit, () => true) );
        
        public string DisplayedGroupHeader
        {
            get
            {
                // In design mode the bare header is shown; otherwise it gets the "Gruppe: "
                // prefix, so "Sales" becomes "Gruppe: Sales".
                if (_DesignMode)
                    return _GroupHeader;
                return $"Gruppe: {_GroupHeader}";
            }
            set
            {
                GroupHeader = value;
            }
        }
        public string GroupHeader
        {
            get => _GroupHeader;
            set
            {
                if (_GroupHeader == value) return;
                _GroupHeader = value;
                OnPropertyChanged(nameof(GroupHeader));
                // The displayed header depends on this value, so bindings to it must be told as
                // well.
                OnPropertyChanged(nameof(DisplayedGroupHeader));
            }
        }
        public bool DesignMode
        {
            get => _DesignMode;
            set
            {
                if (_DesignMode == value) return;
                _DesignMode = value;
                // Only the displayed header changes with this flag, so only that is raised.
                OnPropertyChanged(nameof(DisplayedGroupHeader));
            }
        }

        public void RefreshGroupHeader(string groupHeader, bool designMode)
        {
            // Both setters skip unchanged values, so this raises notifications only for what
            // actually differs.
            DesignMode = designMode;
            GroupHeader = groupHeader;
        }
        public string Guid
        {
            get => _Guid;
            set
            {
                _Guid = value;
                OnPropertyChanged(nameof(Guid));
            }
        }
        public bool IsFlowBreak
        {
            get => _IsFlowBreak;
            set
            {
                _IsFlowBreak = value;
                OnPropertyChanged(nameof(IsFlowBreak));
            }
        }
        public string TileName
        {
            get => _TileName;
            set
            {
                _TileName = value;
                OnPropertyChanged(nameof(TileName));
            }
        }
        public Tiles.TileViewModelBase TileViewModel
        {
            get => _TileViewModel;
            set
            {
                _TileViewModel = value;
                OnPropertyChanged(nameof(TileViewModel));
            }
        }
        #endregion

        #region Constructors

        public TileControlViewModel() : base()
        {
            // Each new tile gets a fresh identity; delete sends it to the tile view model.
            Guid = System.Guid.NewGuid().ToString();
        }
        #endregion

        #region Methods
        /// <summary>
        /// TileViewModel must be set before these commands are evaluated or run, since they call it
        /// without a null check.
        /// </summary>
        private void ExecuteClick()
        {
            TileViewModel.ClickTile();
        }
        private bool CanExecuteClick()
        {
            return TileViewModel.CanClickTile();
        }
        private void ExecuteDelete()
        {
            TileViewModel.DeleteTile(Guid);
        }
        private bool CanExecuteDelete()
        {
            return TileViewModel.CanDeleteTile();
        }
        private void ExecuteEdit()
        {
            TileViewModel.EditTile();
        }
        #endregion
    }
}
