/*
 * View model behind a settings bar for a new dashboard: it wraps one DashboardModel and exposes
 * its name, caption, orientation, tiles and variables for binding. Assigning DashboardModel
 * rebuilds Tiles and DashboardVariables from the model's saved tile names and saved variable
 * name/value pairs. Each item is loaded through Connector, and tiles are also built with
 * ParentObject and ActualTileLayout, all read at that moment. The first tile layout assigned
 * receives the same tiles and variables. WriteToDatabase flattens both collections back into the
 * model before saving it through the connector it is given.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Factory;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    public class NewDashboardSettingsBarViewModel : ModelBase
    {
        #region Fields
        private DashboardModel DashboardModelField;
        private TileLayoutControlViewModel ActualTileLayoutField;
        private IServerConnector ConnectorField;
        private ObservableCollectionWithElementChange<DashboardVariableWithValueViewModel> DashboardVariablesField;
        private ObservableCollection<TileControlViewModel> TilesField;
        private IParent ParentObjectField;
        /// <summary>
        /// Becomes true once the caption is set to something other than the name; from then on
        /// DashboardName stops copying itself into DashboardCaption. Only the constructor sets it
        /// back to false.
        /// </summary>
        private bool ReRenderDashboard;
        #endregion

        #region Events
        public event RoutedEventHandler BackToMainMenu;
        #endregion

        #region Constructor
        public NewDashboardSettingsBarViewModel()
        {
            // Both collections are created here and their setters are private, so these instances
            // are the ones later cleared, filled and copied into the tile layout.
            Tiles = new ObservableCollection<TileControlViewModel>();
            DashboardVariables = new ObservableCollectionWithElementChange<DashboardVariableWithValueViewModel>();
            ReRenderDashboard = false;
        }
        #endregion

        #region Public Handles

        #region ParentObject
        public IParent ParentObject
        {
            get { return ParentObjectField; }
            set 
            {
                ParentObjectField = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region AvailableOrientations
        public IEnumerable<DashboardOrientationWrapper> AvailableOrientations
        {
            get { return DashboardOrientationWrapper.GetAvailableDashboardOrientations(); }
        }
        #endregion

        #region Tiles
        public ObservableCollection<TileControlViewModel> Tiles
        {
            get { return TilesField; }
            private set
            {
                TilesField = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region DashboardVariables
        /// <summary>
        /// DashboardVariables
        /// </summary>
        public ObservableCollectionWithElementChange<DashboardVariableWithValueViewModel> DashboardVariables
        {
            get { return DashboardVariablesField; }
            private set 
            {
                DashboardVariablesField = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region DashboardModel
        /// <summary>
        /// DashboardModel
        /// </summary>
        public DashboardModel DashboardModel
        {
            // A first read with no model creates an empty one through the setter, which raises
            // PropertyChanged and starts DashboardModelChanged; that rebuild returns at once if
            // the new model's TileNames is null.
            get { return DashboardModelField ?? (DashboardModel = new DashboardModel()); }
            set
            {
                DashboardModelField = value;
                OnPropertyChanged();
                // DashboardModelChanged is async void, so the setter returns before tiles and
                // variables are loaded, and load errors are only logged inside it.
                DashboardModelChanged();
            }
        }
        #endregion

        #region ActualTileLayout
        public TileLayoutControlViewModel ActualTileLayout
        {
            get { return ActualTileLayoutField; }
            set
            {
                var oldActualTileLayout = ActualTileLayoutField;
                ActualTileLayoutField = value;
                OnPropertyChanged();
                // The previous layout is passed so that ChangeDefaultTileLayout fills only the
                // first layout assigned.
                ChangeDefaultTileLayout(oldActualTileLayout, value);
            }
        }
        #endregion

        #region Connector
        public IServerConnector Connector
        {
            get { return ConnectorField; }
            set
            {
                ConnectorField = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region DashboardName
        /// <summary>
        /// DashboardName
        /// </summary>
        public string DashboardName
        {
            get { return DashboardModel.DashboardName; }
            set 
            {
                DashboardModel.DashboardName = value;
                OnPropertyChanged();
                // The caption mirrors the name until it diverges. Setting the name to "Sales" sets
                // the caption to "Sales", and since the name is stored first, the caption setter
                // sees them equal and leaves the flag false. If the caption is then set to "Sales
                // Q", a later name of "Revenue" leaves the caption as "Sales Q".
                if (!ReRenderDashboard)
                    DashboardCaption = value;
            }
        }
        #endregion

        #region DashboardCaption
        public string DashboardCaption 
        {
            get { return DashboardModel.DashboardCaption; }
            set
            {
                DashboardModel.DashboardCaption = value;
                OnPropertyChanged();
                // The comparison uses the model's current name, and the flag is never cleared
                // here, so one differing caption disables mirroring for good.
                if (value != DashboardName)
                    ReRenderDashboard = true;
            }
        }
        #endregion

        #region DashboardOrientation
        public DashboardOrientationWrapper DashboardOrientation 
        {
            get { return DashboardModel.DashboardOrientation; }
            set
            {
                DashboardModel.DashboardOrientation = value;
                OnPropertyChanged();
            }
        }
        #endregion
        #endregion

        #region private methods

        #region ChangeDefaultTileLayout
        private void ChangeDefaultTileLayout(
            TileLayoutControlViewModel oldValue,
            TileLayoutControlViewModel newValue)
        {
            // Any earlier layout means this is a replacement, and replacements are left with their
            // own tiles and variables.
            if (oldValue != null)
                return;

            // The layout gets the items present in Tiles and DashboardVariables at this moment.
            this.ActualTileLayout.Tiles.Clear();
            this.ActualTileLayout.Tiles.AddRange(this.Tiles);
            this.ActualTileLayout.Variables.Clear();
            this.ActualTileLayout.Variables.AddRange(this.DashboardVariables);
        }
        #endregion

        #region DashboardModelChanged
        private async void DashboardModelChanged()
        {
            try
            {
                // With no saved tile list, the current tiles and variables are kept untouched.
                if (DashboardModel.TileNames == null)
                    return;

                // Tiles are awaited one after another, so Tiles follows the order of TileNames,
                // whose items are the tile name, group header and break flag.
                DashboardVariables.Clear();
                Tiles.Clear();
                foreach (var item in DashboardModel.TileNames)
                    Tiles.Add(await CreateTile(item.Item1, item.Item2, item.Item3));

                // ToList starts every variable load at once before any is awaited; each loaded
                // model receives its saved value and is added to DashboardVariables in saved order.
                var variables = DashboardModel.VariableNamesWithValues.Select(CreateVariable).ToList();
                foreach (var variable in variables)
                {
                    var variableModel = await variable.Item1;
                    // The loaded variable's numeric FieldType is cast to eFieldType so the saved
                    // value can be paired with its type.
                    var variableWithValue = variableModel.WithValue(new VariableWithValueParametersWrapper
                    {
                        FieldType = (eFieldType)variableModel.FieldType,
                        Value = variable.Item2
                    });
                    DashboardVariables.Add(DashboardVariableWithValueViewModel.GetVariableViewModel(
                        new VariableViewModelParametersWrapper { VariableWithValueModel = variableWithValue, Connector = Connector }));
                }
            }
            catch (System.Exception e)
            {
                // A failure at any step stops the rebuild where it is, so the collections may hold
                // only the items added before the error.
                this.Log(e, e.Message, true, global::Common.Logging.LogLevel.Error);
            }
        }
        #endregion

        #region CreateTile
        /// <summary>
        /// DashboardModelChanged always passes the saved break flag, so the default of false
        /// applies only to other callers.
        /// </summary>
        private async Task<TileControlViewModel> CreateTile(string tileName, string group, bool groupBreak = false)
        {
            var model = await TileModel.GetTileByName(Connector, tileName);

            // The tile view model is tied to ParentObject and to whichever layout is current when
            // the tile is loaded.
            var tile = await TileViewModelFactory.GetTileViewModel(model, ParentObject, ActualTileLayout, true);

            return new TileControlViewModel { GroupHeader = group, IsFlowBreak = groupBreak, TileName = tileName, TileViewModel = tile };
        }
        #endregion

        #region WriteToDatabase
        internal async Task<bool> WriteToDatabase(IServerConnector cServerConnector)
        {
            // Variables are saved as name/value pairs in their current display order.
            if (DashboardVariables != null)
                DashboardModel.VariableNamesWithValues = DashboardVariables
                    .Select(item => new VariableNameWithValueModel { VariableName = item.Name, Value = item.Value })
                    .ToList();

            // A fresh list replaces the saved tiles on every write, so removed tiles do not
            // remain.
            DashboardModel.TileNames = new List<Tuple<string, string, bool>>();
            if (Tiles != null)
                foreach (var tile in Tiles)
                    DashboardModel.TileNames.Add(!string.IsNullOrEmpty(tile.GroupHeader)
                        ? new Tuple<string, string, bool>(tile.TileName, tile.GroupHeader, true)
                        : new Tuple<string, string, bool>(tile.TileName, tile.GroupHeader, tile.IsFlowBreak));

            // The outcome of the model's own save is what the caller receives.
            return await DashboardModel.WriteToDatabase(cServerConnector);
        }
        #endregion

        #region CreateVariable
        private Tuple<Task<DashboardVariableModel>, object> CreateVariable(VariableNameWithValueModel v)
        {
            // GetVariableByName is called here, so each load starts when the pair is built. The
            // pair keeps the saved value for when the task is awaited.
            return new Tuple<Task<DashboardVariableModel>, object>(DashboardVariableModel.GetVariableByName(Connector, v.VariableName), v.Value);
        }
        #endregion

        #endregion
    }
}
