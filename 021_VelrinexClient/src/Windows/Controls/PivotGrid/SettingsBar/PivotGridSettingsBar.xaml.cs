/*
 * Settings side panel for a pivot grid that routes its buttons and list events either to the bound
 * PivotGrid or to the server. Its forwarding properties all read PivotGrid, so that property has
 * to be set before any of them is used. A design is saved through a name prompt and
 * DesignSetting.Save, then appears in the design list. Picking a design loads it by GUID and
 * replaces the grid's layout. Summary extensions are edited in a sub-panel hosted in
 * SettingsMenuPresenter; while that sub-panel is open, Save stores the extension, and going back
 * to the main menu refreshes the extension list and hides the sub-panel.
 */
using DevExpress.Xpf.PivotGrid;
using DevExpress.Xpf.Ribbon;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.ExpressionFieldModels;
using Velrinex.Client.Controls.Dashboard.SettingsBar;
using Velrinex.Client.Windows.Controls.Version_2.PivotGrid.SettingsBar.ViewModels;
using Velrinex.Client.Common.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls.PivotGrid.SettingsBar;

public partial class PivotGridSettingsBar : UserControl
{
    /// <summary>
    /// Registered as a dependency property so the owning view can bind the grid from XAML;
    /// Connector, ReportName, ReportGuid and ReportTypeName read through it on every access.
    /// </summary>
    public static readonly DependencyProperty PivotGridProperty = DependencyProperty.Register(nameof(PivotGrid), typeof(PivotGrid), typeof(PivotGridSettingsBar));
    public IServerConnector Connector => PivotGrid.Connector;
    public string ReportName => PivotGrid.ReportName;
    public string ReportGuid => PivotGrid.ReportGuid;
    public string ReportTypeName => PivotGrid.ReportTypeName;
    public PivotGrid PivotGrid
    {
        get => (PivotGrid)GetValue(PivotGridProperty);
        set => SetValue(PivotGridProperty, value);
    }
    private SummaryExtensionViewModel _summaryExtensionViewModel;

    public SummaryExtensionViewModel SummaryExtensionViewModel
    {
        // Created on first access, so the view model takes whatever PivotGrid is at that time
        // and is not updated if PivotGrid changes later.
        get => _summaryExtensionViewModel ??= new SummaryExtensionViewModel
        {
            PivotGrid = PivotGrid
        };
    }
    public PivotGridSettingsBar()
    {
        InitializeComponent();
        // Only GridRoot gets this control as its data context, so bindings inside it resolve
        // against these properties while the UserControl's own DataContext stays inherited from
        // its parent.
        GridRoot.DataContext = this;
    }

    private void MinimizeClick(object sender, RoutedEventArgs e)
    {
        PivotGrid.ToggleSettingBar();
    }

    /// <summary>
    /// The cursor override applies to the whole application, not just this element, so MouseLeave
    /// must clear it again.
    /// </summary>
    private void DialogBox_MouseEnter(object sender, MouseEventArgs e)
        => Mouse.OverrideCursor = Cursors.Hand;

    private void DialogBox_MouseLeave(object sender, MouseEventArgs e)
        => Mouse.OverrideCursor = null;

    /// <summary>
    /// The mode is chosen by what SettingsMenuPresenter shows: with the summary extension editor
    /// open, Save writes the extension and returns to the main menu; otherwise it saves the current
    /// report as a named design.
    /// </summary>
    private async void BtnSaveOnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            if (SettingsMenuPresenter.Content is NewSummaryExtensionSettingBar summaryExtensionSettingBar)
            {
                // The list refresh and the confirmation only follow a successful write, but the
                // panel goes back to the main menu either way.
                if (await summaryExtensionSettingBar.ViewModel.WriteToDatabase())
                {
                    await SelectionSummaryExtensions.RefreshData(true);
                    VelrinexMessageBox.Show(Properties.Resources.SummaryExtensionSaved, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                }

                BackToMainMenuClicked(this, null);
                return;
            }
        }
        catch (Exception exception)
        {
            // When the extension path throws, the exception is logged and execution falls through
            // to the design save below.
            Log.Error(this, exception, "[unreadable]");
        }

        var currentDesign = new DesignSetting
        {
            ReportName = PivotGrid.ReportName,
            ReportGuid = ReportGuid,
            TypeName = PivotGrid.ReportTypeName
        };

        // The prompt is prefilled with the selected design's name, or left empty when no design is
        // selected.
        var textInput = new WindowTextInput(Properties.Resources.SaveDesignTitle, Properties.Resources.DesignNameLabel, PivotGrid.SelectedDesignSetting?.Name ?? string.Empty, Visibility.Collapsed, null, false)
        {
            Owner = Application.Current.MainWindow
        };
        textInput.ShowDialog();

        // A cancelled or closed dialog and a blank name are all treated as not saved; for example,
        // an input of "   " trims to length 0.
        if (!textInput.DialogResult.HasValue || !textInput.DialogResult.Value || textInput.InputText.Trim().Length == 0)
        {
            VelrinexMessageBox.Show(Properties.Resources.DesignNotSaved, DevExpress.Xpf.Core.DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            return;
        }

        currentDesign.Name = textInput.InputText.Trim();

        // The design list is refreshed only when the save reports success, but the new design
        // still becomes the grid's selection.
        if (await currentDesign.Save(PivotGrid.Connector))
            await DesignSelection.RefreshData(true);

        PivotGrid.SelectedDesignSetting = currentDesign;
    }

    /// <summary>
    /// Builds a design from the report identity, serializes it, clears the list selection and
    /// stores the content on the server as the default for this report type.
    /// </summary>
    private async void BtnSetAsDefaultDesignOnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            PivotGrid.SelectedDesignSetting = new DesignSetting
            {
                ReportName = PivotGrid.ReportName,
                ReportGuid = ReportGuid,
                TypeName = PivotGrid.ReportTypeName
            };

            var designContent = PivotGrid.SelectedDesignSetting.Serialize();
            // Runs after serialization, so the design content is already captured before the list
            // selection is cleared.
            ResetDesignSelection();

            await PivotGrid.Connector.SaveDatabaseObjectDesignSetting("[unreadable]", true, true, PivotGrid.ReportTypeName, designContent, string.Empty);

            VelrinexMessageBox.Show(Properties.Resources.DefaultDesignSaved, DevExpress.Xpf.Core.DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
        }
        catch (Exception exception)
        {
            Log.Error(typeof(PivotGridSettingsBar), exception, "[unreadable]");
        }
    }

    /// <summary>
    /// Clears the design selection, so no named design appears selected.
    /// </summary>
    private void ResetDesignSelection()
    {
        DesignSelection.SelectedItem = null;
    }

    private void DesignSelectionOnItemDeleted(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// The design is fetched by GUID. Fields are cleared before the layout is assigned, so none of
    /// the previous design's fields remain; when the lookup yields null, the layout becomes null.
    /// </summary>
    private async void DesignSelectionOnItemSelectionChanged(SettingObjectModel setting)
    {
        PivotGrid.SelectedDesignSetting = await DesignSetting.GetDesignByGuid(Connector, ReportGuid, setting.GUID);

        PivotGrid.Fields.Clear();
        PivotGrid.DesignLayout = PivotGrid.SelectedDesignSetting?.Layout;
    }


    private void ButtonClick(object sender, RoutedEventArgs e)
    {
        // The clicked button's DataContext is expected to be a FieldValueItem from the item
        // template; any other context, or an item without a field, is ignored.
        var fieldValueItem = (sender as System.Windows.Controls.Control)?.DataContext as FieldValueItem;
        if (fieldValueItem?.Field == null)
            return;

        PivotGrid.OpenFieldSettings(fieldValueItem.Field);
    }

    private async void CreateNewSummaryExtensionClicked(object sender, RoutedEventArgs e)
    {
        try
        {
            await OpenSummaryExtensionEditor(null);
        }
        catch (Exception exception)
        {
            Log.Error(this, exception, "[unreadable]");
        }
    }

    /// <summary>
    /// A null setting opens the editor on a blank model. Otherwise the model is loaded by name from
    /// the server before the editor is created, so a failed lookup leaves the panel unchanged.
    /// </summary>
    private async Task OpenSummaryExtensionEditor(SettingObjectModel setting = null)
    {
        try
        {
            SettingsMenuPresenter.Content = new NewSummaryExtensionSettingBar
            {
                DataContext = new NewSummaryExtensionSettingBarViewModel
                {
                    Connector = Connector,
                    SummaryExtensionModel = setting != null
                        ? await SummaryExtensionModel.GetExpressionFieldByName(Connector, setting.Name, "[unreadable]")
                        : new SummaryExtensionModel(),
                    PivotGrid = PivotGrid
                }
            };

            // Swaps the New button for Back and shows the sub-panel container;
            // BackToMainMenuClicked undoes these three changes.
            btnNewSummaryExtension.Visibility = Visibility.Collapsed;
            btnBackToMainMenu.Visibility = Visibility.Visible;
            grdSettingsMenuContainer.Visibility = Visibility.Visible;
        }
        catch (Exception exception)
        {
            Log.Error(this, exception, "[unreadable]");
        }
    }

    /// <summary>
    /// Also called directly by BtnSaveOnClick with a null event argument; it refreshes the
    /// extension list before restoring the main menu and dropping the editor.
    /// </summary>
    private async void BackToMainMenuClicked(object sender, RoutedEventArgs e)
    {
        await SelectionSummaryExtensions.RefreshData(false);

        btnBackToMainMenu.Visibility = Visibility.Collapsed;
        btnNewSummaryExtension.Visibility = Visibility.Visible;
        grdSettingsMenuContainer.Visibility = Visibility.Collapsed;

        SettingsMenuPresenter.Content = null;
    }

    /// <summary>
    /// Choosing an extension in the list adds it to the grid as a field, looked up by its name.
    /// </summary>
    private async void SummaryExtensionsOnItemSelectionChanged(SettingObjectModel setting)
    {
        await SummaryExtensionFieldBuilder.AddToPivotGridAsync(PivotGrid, setting.Name);
    }

    private async void SelectionSummaryExtensionsOnOpenEditor(SettingObjectModel setting)
    {
        await OpenSummaryExtensionEditor(setting);
    }

    /// <summary>
    /// The deleted item is read from the selector's SelectedItem. Matching grid fields are copied
    /// with ToList before removal so Fields is not changed while it is being enumerated, and All
    /// drives Remove over that copy.
    /// </summary>
    private void SummaryExtensionOnItemDeleted(object sender, RoutedEventArgs e)
    {
        var settingNameSelection = sender as VelrinexSettingNameSelection;
        var deletedSetting = settingNameSelection.SelectedItem as SettingObjectModel;

        PivotGrid
            .Fields
            .Where(l => l.FieldName == deletedSetting.Name)
            .ToList()
            .All(i => PivotGrid.Fields.Remove(i));
    }
}
