using Common.Logging;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles
{
    public abstract class TileViewModelBase : ModelBase
    {
        public Action<bool> TileCachePolicyChanged;
        
        #region Properties

        private TileModel _tileModel;

        public TileModel TileModel
        {
            get => _tileModel;
            set => _tileModel = value;
        }

        private IParent _Parent;

        public IParent Parent
        {
            get => _Parent;
            set => _Parent = value;
        }

        private TileLayoutControlViewModel _layoutControl;

        public TileLayoutControlViewModel LayoutControl
        {
            get => _layoutControl;
            set => _layoutControl = value;
        }

        /// <summary>
        /// Reads through LayoutControl on every access and needs it to be assigned first.
        /// </summary>
        public ILuaFactory LuaFactory => this.LayoutControl.ParentObject.LuaFactory;

        #region UsedVariables

        private ObservableCollection<UsedVariableModel> _usedVariables;

        public ObservableCollection<UsedVariableModel> UsedVariables
        {
            get => _usedVariables;
            set => _usedVariables = value;
        }

        #endregion

        #region TileName

        public string TileName
        {
            get => TileModel.TileName;
            set
            {
                if (TileModel.TileName == value)
                    return;

                TileModel.TileName = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region IsEditing

        private bool _isEditing;

        /// <summary>
        /// True while the tile is being edited in the dashboard's settings; a click then opens
        /// the tile's own action instead of its data.
        /// </summary>
        public bool IsEditing
        {
            get => _isEditing;
            set
            {
                _isEditing = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region TileCacheable
        private bool _isTileCacheable;
        public bool IsTileCacheable
        {
            get => _isTileCacheable;
            set => _isTileCacheable = value;
        }
        #endregion

        #region TileCaption

        public string TileCaption
        {
            get => TileModel.Caption;
            set
            {
                if (TileModel.Caption == value)
                    return;

                TileModel.Caption = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Subtitle and Description

        private string _subtitle = string.Empty;

        /// <summary>
        /// A second line of text for the tile; the layout's search matches it together with the
        /// caption. No stored tile setting holds it, so it is empty unless a tile sets it.
        /// </summary>
        public string Subtitle
        {
            get => _subtitle;
            set
            {
                _subtitle = value ?? string.Empty;
                OnPropertyChanged();
            }
        }

        private string _description = string.Empty;

        /// <summary>
        /// A longer text about the tile; the layout's search matches it together with the
        /// caption. No stored tile setting holds it, so it is empty unless a tile sets it.
        /// </summary>
        public string Description
        {
            get => _description;
            set
            {
                _description = value ?? string.Empty;
                OnPropertyChanged();
            }
        }

        #endregion

        #region DisplayedCaption

        /// <summary>
        /// Reads the model caption directly, and the TileCaption setter raises no change for this
        /// property.
        /// </summary>
        public string DisplayedCaption => DashboardTexts.DisplayedCaptionPrefix + TileModel.Caption;

        #endregion

        #region PathData

        public string PathData
        {
            get => TileModel.Path ?? string.Empty;
            set
            {
                if (TileModel.Path == value)
                    return;

                TileModel.Path = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Parsed on every read and never cached, so each binding read builds a new Geometry; a
        /// null or malformed PathData is passed straight to Geometry.Parse.
        /// </summary>
        public Geometry Path => Geometry.Parse(TileModel.Path);

        #endregion

        #region TileSize

        public TileSizeWrapper TileSize
        {
            get => TileModel.TileSize;
            set
            {
                if (TileModel.TileSize == value)
                    return;

                TileModel.TileSize = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region TileType

        public TileTypeWrapper TileType
        {
            get => TileModel.TileType;
            set
            {
                if (TileModel.TileType == value)
                    return;

                TileModel.TileType = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region BackgroundColor

        public ColorWrapper BackgroundColor
        {
            // Falls back to a new ColorWrapper when the model has none, so the getter never
            // returns null.
            get => TileModel.BackgroundColor ?? new ColorWrapper();
            set
            {
                // A null model colour always counts as changed, so the first assignment is stored
                // and raised even if the value equals the default.
                if (TileModel.BackgroundColor != null && TileModel.BackgroundColor.Equals(value))
                    return;

                TileModel.BackgroundColor = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Brushes


        private Brush _Background;

        public Brush Background
        {
            // Built once from the colour and then cached, so later changes to BackgroundColor are
            // not reflected here unless Background is set again.
            get => _Background ?? (_Background = (TileModel.BackgroundColor ?? new ColorWrapper()).ToBrush());
            set
            {
                _Background = value;
                OnPropertyChanged();
            }
        }

        private Brush _Foreground;

        public Brush Foreground
        {
            // Picks a contrasting text colour: slate gray on a white tile, white on any other.
            // Like Background, it is computed once and cached.
            get => _Foreground ?? (_Foreground = ((ColorWrapper) ((TileColor) BackgroundColor == TileColor.White
                       ? TileColor.Gray
                       : TileColor.White)).ToBrush());
            set
            {
                _Foreground = value;
                OnPropertyChanged();
            }
        }

        public double Opacity => 0.9;

        #endregion


        #region Variables

        public async Task<IEnumerable<DashboardVariableViewModel>> GetAllVariables()
        {
            // Passes null as the database object to fetch all variables from the server.
            return await DashboardVariableViewModel.GetAllVariableModels(this.LayoutControl.Connector, null);
        }

        #region DashboardVariables

        public IEnumerable<DashboardVariableWithValueViewModel> DashboardVariables => this.LayoutControl.Variables;

        #endregion

        #endregion

        #endregion
        #region Constructor

        protected TileViewModelBase()
        {
            // UsedVariables starts as an empty collection rather than null.
            this.UsedVariables = new ObservableCollection<UsedVariableModel>();
        }

        /// <summary>
        /// Gives the tile its model, the parent that hosts the dashboard and the layout it sits in
        /// (the tile constructors the factory calls hand them on here).
        /// </summary>
        protected void Initialize(TileModel tileModel, IParent parent, TileLayoutControlViewModel layoutControl)
        {
            this.TileModel = tileModel;
            this.Parent = parent;
            this.LayoutControl = layoutControl;
        }
        #endregion

        #region Click

        #region ClickedCommand

        private RelayCommand _clickedCommand;

        /// <summary>
        /// CanClickTile gates the command, so a tile with a null or empty action script cannot be
        /// clicked.
        /// </summary>
        public RelayCommand ClickedCommand => _clickedCommand ?? (_clickedCommand = new RelayCommand(ClickTile, CanClickTile));

        #endregion

        public virtual bool CanClickTile()
        {
            return !string.IsNullOrEmpty(this.TileModel.ActionScript);
        }
        /// <summary>
        /// Declared async void because it is the command's callback; exceptions cannot reach the
        /// caller and are caught and logged here.
        /// </summary>
        public virtual async void ClickTile()
        {
            try
            {
                // The script runs against the layout control's server connector, so LayoutControl
                // must be set before the tile is clicked.
                await ExecuteActionScript(this.LayoutControl.Connector, this.TileModel.ActionScript);
            }
            catch (Exception e)
            {
                this.Log(e, e.Message, true, LogLevel.Error, "Velrinex.Client.Controls.Dashboard.ViewModels.Tiles");
            }
        }

        #endregion

        #region Delete

        public virtual bool CanDeleteTile()
        {
            return true;
        }

        /// <summary>
        /// Async void; any exception from the layout's delete is not caught here.
        /// </summary>
        public virtual async void DeleteTile(string guid)
        {
            await this.LayoutControl.RemoveTile(guid);
        }

        #endregion

        #region (Eigenschaften) bearbeiten

        public virtual void EditTile()
        {
            // Edit start and finish are logged around the layout's call, so the finish entry
            // appears only if EditTile returns normally.
            this.Log("Edit tile '" + this.TileName + "' started.", null, "Velrinex.Client.Controls.Dashboard.ViewModels.Tiles");
            this.LayoutControl.TileEditClicked(this.TileModel);
            this.Log("Edit tile '" + this.TileName + "' finished.", null, "Velrinex.Client.Controls.Dashboard.ViewModels.Tiles");
        }

        #endregion

        #region Support
        
        public virtual bool IsFeatureNotSupportedOnMobile()
        {
            return this.IsActionScriptReportsRelated();
        }

        public virtual bool IsActionScriptReportsRelated()
        {         
            // Tolerates a null ActionScript, like CanClickTile, and returns false for it. The
            // match is case-sensitive.
            return this.TileModel.ActionScript?.Contains("Reports") == true;
        }
        #endregion

        #region ActionScript

        protected async Task ExecuteActionScript(IServerConnector connector, string actionScript)
        {
            try
            {
                // A new scripting instance is created per run, named after the tile, with the
                // resource prefix placed before the user script.
                await this.LuaFactory.Create(connector, this.LayoutControl, this.TileModel.TileName)
                    .Execute(DashboardTexts.ActionScriptPrefix + actionScript, "ActionScript", true);
            }
            catch (Exception e)
            {
                // Failures are logged with the tile name and the exception message; nothing is
                // rethrown to ClickTile.
                var message = string.Format(DashboardTexts.ErrorWhileExecutingActionScript, this.TileName + ": " + e.Message);
                this.Log(e, message, true, LogLevel.Error, "Velrinex.Client.Controls.Dashboard.ViewModels.Tiles");
            }
        }

        #endregion

    }
}
