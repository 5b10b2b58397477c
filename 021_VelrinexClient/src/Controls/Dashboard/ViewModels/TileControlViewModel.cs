using System;
using System.Linq;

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

        #region Layout state

        private global::Velrinex.Client.Controls.Dashboard.Wrappers.TileSizeWrapper _Size;
        private double _LineHeight;
        private bool _IsExpanded;
        private bool _ItemIsMoveable;
        private bool _AllowGroupHeaderEditing;
        private bool _IsSelected;

        /// <summary>
        /// The size the tile takes in the layout; the layout takes it from the tile view model.
        /// </summary>
        public global::Velrinex.Client.Controls.Dashboard.Wrappers.TileSizeWrapper Size
        {
            get => _Size;
            set
            {
                _Size = value;
                OnPropertyChanged(nameof(Size));
            }
        }

        /// <summary>
        /// The height of the row this tile starts; handed on to the next tile when a row start is
        /// removed.
        /// </summary>
        public double LineHeight
        {
            get => _LineHeight;
            set
            {
                _LineHeight = value;
                OnPropertyChanged(nameof(LineHeight));
            }
        }

        public bool IsExpanded
        {
            get => _IsExpanded;
            set
            {
                _IsExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        /// <summary>
        /// Whether the tile may be moved in the layout; the layout sets it from its AllowItemMoving.
        /// </summary>
        public bool ItemIsMoveable
        {
            get => _ItemIsMoveable;
            set
            {
                _ItemIsMoveable = value;
                OnPropertyChanged(nameof(ItemIsMoveable));
            }
        }

        public bool AllowGroupHeaderEditing
        {
            get => _AllowGroupHeaderEditing;
            set
            {
                _AllowGroupHeaderEditing = value;
                OnPropertyChanged(nameof(AllowGroupHeaderEditing));
            }
        }

        public bool IsSelected
        {
            get => _IsSelected;
            set
            {
                _IsSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        private object _LayoutData;

        /// <summary>
        /// The tile's place in the view's layout, kept so a rebuilt view shows the tile where it
        /// was.
        /// </summary>
        public object LayoutData
        {
            get => _LayoutData;
            set
            {
                _LayoutData = value;
                OnPropertyChanged(nameof(LayoutData));
            }
        }

        /// <summary>
        /// Takes over a layout and whether the dashboard is being designed.
        /// </summary>
        public void ApplyLayout(object layoutData, bool designMode)
        {
            LayoutData = layoutData;
            DesignMode = designMode;
        }

        /// <summary>
        /// True while the tile is being edited in the settings bar; such a tile is not written into
        /// the dashboard's tile list yet.
        /// </summary>
        public bool IsInEditMode()
        {
            return TileViewModel != null && TileViewModel.IsEditing;
        }

        /// <summary>
        /// True when the tile's view model uses the given dashboard variable.
        /// </summary>
        public bool UsesVariable(DashboardVariables.DashboardVariableWithValueViewModel variable)
        {
            if (variable == null || TileViewModel?.UsedVariables == null)
                return false;

            return TileViewModel.UsedVariables.Any(u => u.VariableName == variable.Name);
        }

        /// <summary>
        /// Loads the data of a tile that queries the server again; other tiles have nothing to
        /// reload.
        /// </summary>
        public async System.Threading.Tasks.Task ReloadTileAsync(bool force)
        {
            if (TileViewModel is Tiles.QueryableTileViewModel queryableTile)
                await queryableTile.LoadData(force);
        }
        #endregion
    }
}
