using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking.Base;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls.VelrinexGridSettings
{
    /// <summary>
    ///     Interaction logic for SettingsBar.xaml
    /// </summary>
    public partial class SettingsBar : UserControl
    {
        /// <summary>
        /// The type of this class
        /// </summary>
        public static Type ClassType = typeof(SettingsBar);

        /// <summary>
        /// The source for the lua extensions available for the grid
        /// </summary>
        private readonly ObservableCollection<SettingObjectModel> availableLuaExtensions;

        /// <summary>
        ///     The dependency property of the grid in which the settings are set
        /// </summary>
        private static readonly DependencyProperty VelrinexGridProperty =
            DependencyProperty.Register("VelrinexGrid", typeof(VelrinexGrid), typeof(SettingsBar),
                new PropertyMetadata(VelrinexGridChangedCallback));

        /// <summary>
        ///     Wrapper for the dependency property of the fields search text
        /// </summary>
        public static readonly DependencyProperty FieldsSearchProperty =
            DependencyProperty.Register(nameof(FieldsSearch), typeof(string),
                typeof(SettingsBar),
                new PropertyMetadata(OnFieldsSearchPropertyChanged));
        /// <summary>
        ///     Wrapper for the dependency property of the filter visibility
        /// </summary>
        public static readonly DependencyProperty FiltersVisibleProperty =
            DependencyProperty.Register(nameof(FiltersVisible), typeof(bool),
                typeof(SettingsBar));
        public static readonly DependencyProperty VariablesVisibleProperty =
            DependencyProperty.Register(nameof(VariablesVisible), typeof(bool),
                typeof(SettingsBar));
        public static readonly DependencyProperty ConnectorProperty =
            DependencyProperty.Register(nameof(Connector), typeof(ServerConnector),
                typeof(SettingsBar));

        public static readonly DependencyProperty DatabaseObjectGuidProperty =
            DependencyProperty.Register(nameof(DatabaseObjectGuid), typeof(string),
                typeof(SettingsBar));

        /// <summary>
        ///     Property which sets the filter editor open or closed
        /// </summary>
        public static readonly DependencyProperty FilterEditorOpenProperty =
            DependencyProperty.Register(nameof(FilterEditorOpen), typeof(bool), ClassType,
                new PropertyMetadata(false));

        /// <summary>
        ///     Property which sets the variable editor open or closed
        /// </summary>
        public static readonly DependencyProperty VariableEditorOpenProperty =
            DependencyProperty.Register(nameof(VariableEditorOpen), typeof(bool), ClassType,
                new PropertyMetadata(false));

        /// <summary>
        ///     Property which sets the Add-New-Lua-Extension editor open or closed
        /// </summary>
        public static readonly DependencyProperty AddNewDesktopExtensionEditorOpenProperty =
            DependencyProperty.Register(nameof(AddNewDesktopExtensionEditorOpen), typeof(bool), ClassType,
                new PropertyMetadata(false));

        /// <summary>
        ///     Property which sets the expression field editor open or closed
        /// </summary>
        public static readonly DependencyProperty ExpressionFieldEditorOpenProperty =
            DependencyProperty.Register(nameof(ExpressionFieldEditorOpen), typeof(bool), ClassType,
                new PropertyMetadata(false));

        /// <summary>
        /// The FieldSelection contained in this SettingsBar
        /// </summary>
        private VelrinexFieldSelection fieldSelection;

        /// <summary>
        /// The command executed when a variable has been deleted
        /// </summary>
        private RelayCommand variableDeletedCommand;

        /// <summary>
        /// Wrapper property of the connector used
        /// </summary>
        public IServerConnector Connector
        {
            // The property is registered as ServerConnector, so the value set here must be that
            // concrete type, not just any IServerConnector.
            get { return (ServerConnector)GetValue(ConnectorProperty); }

            set { SetValue(ConnectorProperty, value); }
        }

        /// <summary>
        /// Wrapper property of the Database object guid we are performing an action on
        /// </summary>
        public string DatabaseObjectGuid
        {
            get { return (string)GetValue(DatabaseObjectGuidProperty); }

            set { SetValue(DatabaseObjectGuidProperty, value); }
        }

        /// <summary>
        ///     Wrapper property of the dependency property Variables Visible
        /// </summary>
        public bool VariablesVisible
        {
            get { return (bool)GetValue(VariablesVisibleProperty); }

            set { SetValue(VariablesVisibleProperty, value); }
        }

        /// <summary>
        ///     Wrapper property of the dependency property Filters Visible
        /// </summary>
        public bool FiltersVisible
        {
            get { return (bool)GetValue(FiltersVisibleProperty); }

            set { SetValue(FiltersVisibleProperty, value); }
        }

        /// <summary>
        /// Wrapper property of the dependency property Filter Editor Open
        /// </summary>
        public bool FilterEditorOpen
        {
            get { return (bool)GetValue(FilterEditorOpenProperty); }

            set { SetValue(FilterEditorOpenProperty, value); }
        }

        /// <summary>
        /// Wrapper property of the dependency property Variable Editor Open
        /// </summary>
        public bool VariableEditorOpen
        {
            get { return (bool)GetValue(VariableEditorOpenProperty); }

            set { SetValue(VariableEditorOpenProperty, value); }
        }

        /// <summary>
        /// Wrapper property of the dependency property Add-New-Lua-Extension Editor Open
        /// </summary>
        public bool AddNewDesktopExtensionEditorOpen
        {
            get { return (bool)GetValue(AddNewDesktopExtensionEditorOpenProperty); }

            set { SetValue(AddNewDesktopExtensionEditorOpenProperty, value); }
        }
        /// <summary>
        /// Wrapper property of the dependency property Expression field Editor Open
        /// </summary>
        public bool ExpressionFieldEditorOpen
        {
            get { return (bool)GetValue(ExpressionFieldEditorOpenProperty); }

            set { SetValue(ExpressionFieldEditorOpenProperty, value); }
        }

        /// <summary>
        ///     Wrapper property of the dependency property Fields Search text
        /// </summary>
        public string FieldsSearch
        {
            get { return (string)GetValue(FieldsSearchProperty); }

            set { SetValue(FieldsSearchProperty, value); }
        }

        /// <summary>
        ///     Wrapper property of the dependency property VelrinexGrid
        /// </summary>
        public VelrinexGrid VelrinexGrid
        {
            get { return (VelrinexGrid)GetValue(VelrinexGridProperty); }

            set { SetValue(VelrinexGridProperty, value); }
        }

        /// <summary>
        ///     Is the toolbar visible or is it currently hidden
        /// </summary>
        public bool ToolbarVisible => DevSettings.Default.SETTINGS_BAR_TOOLBAR_VISIBLE;

        /// <summary>
        /// Wrapper property of the settings available in the LUA Extensions-tab
        /// </summary>
        public ObservableCollection<SettingObjectModel> AvailableLuaExtensions =>
            availableLuaExtensions;

        /// <summary>
        /// Wrapper property of the model needed to bind the grid toolbar to the view content control
        /// </summary>
        public ToolButtonsViewModel IconsVisibility
        {
            get
            {
                // This requires VelrinexGrid to be set; a null grid throws here rather than
                // returning null.
                var desktop = VelrinexGrid.Desktop;
                if (desktop == null)
                {
                    return null;
                }

                return desktop.ButtonsViewModel;
            }
        }

        /// <summary>
        /// The command executed when a variable has been deleted
        /// </summary>
        public RelayCommand VariableDeletedCommand =>
            variableDeletedCommand ??= new RelayCommand(ExecuteVariableDeleted, () => true);

        /// <summary>
        /// Default constructor
        /// </summary>
        public SettingsBar()
        {
            InitializeComponent();

            availableLuaExtensions = new ObservableCollection<SettingObjectModel>();
            // Both panels are pinned to the top here in code, after InitializeComponent has
            // created them.
            SettingsMenuPresenter.SetValue(VerticalAlignmentProperty, VerticalAlignment.Top);
            GridSettings.SetValue(VerticalAlignmentProperty, VerticalAlignment.Top);
        }

        /// <summary>
        /// Disposes the field selection
        /// </summary>
        public void Dispose()
        {
            // Only the field selection is released; calling this again is harmless because of the
            // null check.
            fieldSelection?.Dispose();
        }

        /// <summary>
        /// Updates the settings bar for the column chooser in various settings menus
        /// </summary>
        /// <param name="parentContentControl"></param>
        /// <param name="grid"></param>
        /// <returns></returns>
        public static async Task UpdateSettingsBarForGrid(ContentControl parentContentControl, VelrinexGrid grid)
        {
            // If no child with this name is found, or it is not a SettingsBar, the call does
            // nothing.
            var settingsBar = parentContentControl.GetChildByName(nameof(SettingsBar));
            if (settingsBar is SettingsBar settingsBarCast)
            {
                settingsBarCast.VelrinexGridChanged(grid);
            }
        }

        /// <summary>
        ///     The callback when the velrinex grid changes
        /// </summary>
        private static void VelrinexGridChangedCallback(DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
            ((SettingsBar)obj).VelrinexGridChanged(args.NewValue as VelrinexGrid);
        }

        /// <summary>
        ///     The callback the the fields search text changes
        /// </summary>
        private static void OnFieldsSearchPropertyChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
            ((SettingsBar)obj).FieldsSearchChanged();
        }

        /// <summary>
        ///     Callback when the fields search text has changed
        /// </summary>
        private async void FieldsSearchChanged()
        {
            // A null field selection yields a completed task, so search edits before a grid is set
            // do nothing. Since the method is async void, exceptions from FilterColumns are not
            // observed by the caller.
            await (fieldSelection?.FilterColumns(FieldsSearch) ?? Task.CompletedTask);
        }

        /// <summary>
        ///     Callback when a variable has been deleted
        /// </summary>
        private void ExecuteVariableDeleted(object parameter)
        {
            // Only SettingObjectModel parameters cause a removal; any other parameter is ignored.
            if (parameter is not SettingObjectModel variable)
            {
                return;
            }

            VelrinexGrid.VelrinexSettings.RemoveFromDictionaryGroup<string, string, List<SettingObjectModel>>(
                "Variables", "Variable", variable.Key);
        }

        /// <summary>
        ///     Callback when the velrinex grid has changed
        /// </summary>
        private async void VelrinexGridChanged(VelrinexGrid velrinexGrid)
        {
            // Setting the dependency property to the value it already holds does not raise
            // VelrinexGridChangedCallback again. So calling this from the callback does not
            // recurse. A new value raises the callback, which performs the reinitialization.
            if (VelrinexGrid != velrinexGrid)
            {
                VelrinexGrid = velrinexGrid;
                return;
            }

            await ReinitializeSettingsMenu();
        }

        /// <summary>
        /// Callback when a settings subitem has been clicked in the Settings-Menu
        /// </summary>
        private void SettingSubItemClickHandler(object sender, MouseButtonEventArgs e)
        {
            if (((ListBox)sender).SelectedItem is not SettingObjectModel selectedItem)
            {
                return;
            }

            // The panel shows exactly one settings page at a time. The old one is removed first,
            // and the page is reinitialized before it becomes visible.
            GridSettingsContent.Children.Clear();
            selectedItem.ContentObject.ReinitializeSettings();
            GridSettingsContent.Children.Add(selectedItem.ContentObject);
        }

        /// <summary>
        /// Event description: when we press 'Add new variable'
        /// </summary>
        private Task OnAddNewVariable(object sender, RoutedEventArgs e)
        {
            // The editor itself reacts to this property; the handler only opens it.
            VariableEditorOpen = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Event description: when we press 'Add desktop extension'
        /// </summary>
        private Task OnAddNewDesktopExtension(object sender, RoutedEventArgs e)
        {
            AddNewDesktopExtensionEditorOpen = true;
            return Task.CompletedTask;
        }


        /// <summary>
        /// Event description: when we press 'Add new filter'
        /// </summary>
        private Task OnAddNewFilter(object sender, RoutedEventArgs e)
        {
            FilterEditorOpen = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Event description: when we press 'Add new expression field'
        /// </summary>
        private Task OnAddNewExpressionField(object sender, RoutedEventArgs e)
        {
            ExpressionFieldEditorOpen = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Event description: when we press 'About application'
        /// </summary>
        public static void OnShowAboutBoxClick()
        {
            // ShowDialog blocks until the about box is closed.
            var aboutDialog = new AboutDialog();
            aboutDialog.ShowDialog();
        }

        /// <summary>
        /// Event description: when we press 'Set Current Design as Default Design'
        /// </summary>
        private Task OnSetAsDefaultDesignClick(object sender, RoutedEventArgs e)
        {
            // Without a grid there is nothing to save.
            if (VelrinexGrid == null)
            {
                return Task.CompletedTask;
            }

            // Nested grids may have no ServerConnector of their own, so this walks up through
            // parent grids until one has it. The VelrinexGrid property is replaced with that
            // ancestor, so the rest of this method and later calls act on the outer grid.
            while (VelrinexGrid.ServerConnector == null)
            {
                if (VelrinexGrid.Parent is VelrinexGrid grid)
                {
                    VelrinexGrid = grid;
                    Misc.Log("Discovered VelrinexGrid parent");
                    continue;
                }

                // The walk ends at the first parent that is not a VelrinexGrid. In that case
                // nothing is saved and the error is only logged, not thrown.
                Misc.Log("Didn't find VelrinexGrid parent!");
                Misc.Log(new InvalidOperationException(
                    $"Grid '{VelrinexGrid.Name}' ({DatabaseObjectGuid}) doesn't have connector but is not inside another grid! Maybe Connector was not provided?"));
                return Task.CompletedTask;
            }

            MessageBoxResult result = MessageBox.Show(
                Utils.StringAssembler("SettingsBar.SetAsDefaultMessageStart", VelrinexGrid.PresetName,
                    VelrinexGrid.NameTransliteration),
                Utils.StringAssembler("SettingsBar.SetAsDefaultMessageTitle"), MessageBoxButton.YesNo);
            // Only an explicit Yes saves; No or closing the box leaves the server untouched.
            if (result == MessageBoxResult.Yes)
            {
                Misc.Log(nameof(OnSetAsDefaultDesignClick));
                // The current layout is written into the grid's settings first, so the
                // VelrinexSettings read below hold what the user sees now.
                VelrinexGrid.SaveGridSettings(saveAsPreset: false);
                VelrinexSettings grid1Settings = VelrinexGrid.VelrinexSettings;

                if (grid1Settings != null)
                {
                    // The settings get a new object guid built from the group and user guids
                    // before saving, so they are stored under that object rather than the grid's
                    // own preset entry.
                    var client = VelrinexSettings.GetObjectGuid(123, GroupDatabaseObjectGuid, UserDatabaseObjectGuid);
                    grid1Settings.ReplaceObjectGuid(client);
                    grid1Settings.VelrinexPresetName = VelrinexGrid.PresetName;
                    // This uses the connector found by the parent walk above, which is never null
                    // here.
                    grid1Settings.SaveToServer(VelrinexGrid.ServerConnector);
                }
            }

            return Task.CompletedTask;
        }

        private async Task ReinitializeSettingsMenu()
        {
            Misc.Log(nameof(ReinitializeSettingsMenu));

            btnBackToMainMenu.Visibility = Visibility.Visible;

            grdSettingsMainMenu.Visibility = Visibility.Hidden;
            grdFieldsList.Visibility = Visibility.Visible;

            // The previous field selection is disposed before a new one is built, so a grid change
            // never leaves two selections alive.
            fieldSelection?.Dispose();
            fieldSelection = null;

            availableLuaExtensions.Clear();

            // While fieldSelection is null, the change callback triggered by these assignments
            // awaits a completed task and filters nothing.
            if (FieldsSearch == null)
            {
                FieldsSearch = "";
            }

            if (VelrinexGrid != null)
            {
                // The search is cleared for the new grid, so the freshly built field list is
                // filtered with a null search below.
                FieldsSearch = null;
                fieldSelection = VelrinexGridFieldTreeView.GetFieldSelection(VelrinexGrid);
                VelrinexFieldTreeViewSelectionContainer.Content = fieldSelection;
                // The detail, filter, variable and expression-field tabs depend on the field
                // selection, so they are disabled when none could be built for this grid.
                SelectionDetailView.IsEnabled = fieldSelection != null;
                SelectionFilter.IsEnabled = fieldSelection != null;
                SelectionVariables.IsEnabled = fieldSelection != null;
                SelectionExpressionFields.IsEnabled = fieldSelection != null;

                if (VelrinexGrid.Desktop != null)
                {
                    // These run for any grid on a desktop, even one with no extensions yet.
                    btnNewExpressionField.Visibility = Visibility.Hidden;
                    btnAddNewDesktopExtension.Visibility = Visibility.Visible;

                    foreach (string desktopExtension
                             in await VelrinexDesktopSettings.GetGroupLuas(VelrinexGrid.ServerConnector, VelrinexGrid.Desktop))
                    {
                        // Id, Key and Text all hold the extension name, so names must be unique to
                        // tell entries apart.
                        SettingObjectModel luaModel = new ()
                        {
                            Id = desktopExtension,
                            Key = desktopExtension,
                            Text = desktopExtension,

                            AddCommandParameter = VariableDeletedCommand,
                        };

                        availableLuaExtensions.Add(luaModel);
                    }
                }
                else
                {
                    // Without a desktop, expression fields replace desktop extensions as the
                    // addable item.
                    btnNewExpressionField.Visibility = Visibility.Visible;
                    btnAddNewDesktopExtension.Visibility = Visibility.Hidden;
                }

                await (fieldSelection?.FilterColumns(FieldsSearch) ?? Task.CompletedTask);
            }

            VelrinexSettingNameSelection[] selections =
            {
                SelectionVariables, SelectionFilter, SelectionDetailView, SelectionDesktopExtensions,
                SelectionExpressionFields
            };
            for (int index = 0; index < selections.Length; index++)
            {
                VelrinexSettingNameSelection selection = selections[index];

                // Row backgrounds are refreshed only for enabled selections; disabled ones keep
                // their look.
                if (selection.IsEnabled)
                {
                    selection.UpdateRowBackgrounds();
                }

                if (VelrinexGrid != null)
                {
                    // The desktop-extension tab is shown only for grids on a desktop. When no grid
                    // is set, visibility is left as it was.
                    if (selection.Name == nameof(SelectionDesktopExtensions))
                    {
                        selection.Visibility = (VelrinexGrid.Desktop != null) ? Visibility.Visible : Visibility.Collapsed;
                    }
                }
            }
        }
    }
}
