using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Database;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using static System.Runtime.CompilerServices.RuntimeHelpers;
using Velrinex.Client.Common.Logging;
using Newtonsoft.Json.Bson;
using System.Diagnostics;
using Newtonsoft.Json.Converters;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, System.Windows.Markup.IComponentConnector
    {
        // The named elements of the view that Connect fills in; the view itself is not in the tree.
        internal System.Windows.Controls.Grid GridMainNew;
        internal System.Windows.Controls.Grid GridMain;
        internal System.Windows.Controls.ColumnDefinition ColDesignMode;
        internal System.Windows.Controls.ColumnDefinition ColForm;
        internal System.Windows.Controls.DockPanel pnlFullScreenContainer;
        internal DevExpress.Xpf.Bars.BarManager headerBarManager;
        internal DevExpress.Xpf.Ribbon.BarButtonGroup bgFont;
        internal DevExpress.Xpf.Ribbon.BarButtonGroup bgFontSizeChange;
        internal DevExpress.Xpf.Bars.BarButtonItem bGrowFont;
        internal DevExpress.Xpf.Bars.BarButtonItem bReduceFont;
        internal DevExpress.Xpf.Ribbon.BarButtonGroup bgFontModifiers;
        internal DevExpress.Xpf.Bars.BarCheckItem bBold;
        internal DevExpress.Xpf.Bars.BarCheckItem bItalic;
        internal DevExpress.Xpf.Ribbon.BarButtonGroup bgRibbonEditPart;
        internal DevExpress.Xpf.Bars.BarStaticItem bsiRibbonWidth;
        internal DevExpress.Xpf.Ribbon.BarButtonGroup bgTools;
        internal DevExpress.Xpf.Bars.BarCheckItem bDisableTabStop;
        internal DevExpress.Xpf.Bars.BarCheckItem bVisible;
        internal DevExpress.Xpf.Ribbon.BarButtonGroup tooltipTools;
        internal DevExpress.Xpf.Office.UI.BarSplitButtonColorEditItem bFontColor;
        internal DevExpress.Xpf.Office.UI.BarSplitButtonColorEditItem bFillColor;
        internal DevExpress.Xpf.Ribbon.RibbonControl headerRibbon;
        internal System.Windows.Controls.Grid GridDetail;
        internal System.Windows.Controls.RowDefinition GridRowDesign;
        internal System.Windows.Controls.RowDefinition GridRowAttachments;
        internal System.Windows.Controls.RowDefinition GridRowInfos;
        internal System.Windows.Controls.RowDefinition GridRowForm;
        internal System.Windows.Controls.RowDefinition GridRowInfos2;
        internal System.Windows.Controls.Grid GridAttachments;
        internal System.Windows.Controls.WrapPanel wpAttachments;
        internal System.Windows.Controls.Grid GridForm;
        internal System.Windows.Controls.StackPanel StackPanelButtons;
        internal System.Windows.Controls.Grid GridRecordInfo;
        internal System.Windows.Controls.TextBlock tbRecordInfo;
        internal Velrinex.Client.Windows.Controls.HideableGridSplitter SettingsGridSplitter;
        internal System.Windows.Controls.Grid GridSettings;
        internal System.Windows.Controls.StackPanel spMenu;
        internal Velrinex.Client.Windows.Controls.VelrinexButton btnBackToMainMenu;
        internal Velrinex.Client.Windows.Controls.VelrinexButton SaveButton;
        internal Velrinex.Client.Windows.Controls.VelrinexButton btnSetAsDefaultDesign;
        internal Velrinex.Client.Windows.Controls.VelrinexButton btnAddNewDesktopExtension;
        internal System.Windows.Controls.ContentControl CcGridSettingsContent;
        internal System.Windows.Controls.Grid DetailViewExSettingsContent;
        internal Velrinex.Client.Windows.Controls.VelrinexSettingNameSelection SelectionDetailView;
        internal Velrinex.Client.Windows.Controls.VelrinexButton SwitchToDesignMode;
        internal Velrinex.Client.Windows.Controls.VelrinexSettingNameSelection SelectionDesktopExtensions;
        internal System.Windows.Controls.Grid IconsVisibilityTab;
        internal System.Windows.Controls.Grid ButtonsVisibilityTab;
        internal System.Windows.Controls.Grid DesignModeEditor;
        internal System.Windows.Controls.TextBlock FelderTextBlock;
        internal DevExpress.Xpf.Core.DXTabItem FieldsTabItem;
        internal Velrinex.Client.Controls.Dashboard.SettingsBar.DatabaseObjectFieldsTreeViewControl FieldTreeView;
        internal DevExpress.Xpf.Core.DXTabItem ObjectsTabItem;
        internal System.Windows.Controls.ListBox ChildObjectsListBox;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.GridMainNew = ((System.Windows.Controls.Grid)(target));
                    return;
                case 2:
                    this.GridMain = ((System.Windows.Controls.Grid)(target));
                    return;
                case 3:
                    this.ColDesignMode = ((System.Windows.Controls.ColumnDefinition)(target));
                    return;
                case 4:
                    this.ColForm = ((System.Windows.Controls.ColumnDefinition)(target));
                    return;
                case 5:
                    this.pnlFullScreenContainer = ((System.Windows.Controls.DockPanel)(target));
                    return;
                case 6:
                    this.headerBarManager = ((DevExpress.Xpf.Bars.BarManager)(target));
                    return;
                case 7:
                    this.bgFont = ((DevExpress.Xpf.Ribbon.BarButtonGroup)(target));
                    return;
                case 8:
                    this.bgFontSizeChange = ((DevExpress.Xpf.Ribbon.BarButtonGroup)(target));
                    return;
                case 9:
                    this.bGrowFont = ((DevExpress.Xpf.Bars.BarButtonItem)(target));
                    return;
                case 10:
                    this.bReduceFont = ((DevExpress.Xpf.Bars.BarButtonItem)(target));
                    return;
                case 11:
                    this.bgFontModifiers = ((DevExpress.Xpf.Ribbon.BarButtonGroup)(target));
                    return;
                case 12:
                    this.bBold = ((DevExpress.Xpf.Bars.BarCheckItem)(target));
                    return;
                case 13:
                    this.bItalic = ((DevExpress.Xpf.Bars.BarCheckItem)(target));
                    return;
                case 14:
                    this.bgRibbonEditPart = ((DevExpress.Xpf.Ribbon.BarButtonGroup)(target));
                    return;
                case 15:
                    this.bsiRibbonWidth = ((DevExpress.Xpf.Bars.BarStaticItem)(target));
                    return;
                case 16:
                    this.bgTools = ((DevExpress.Xpf.Ribbon.BarButtonGroup)(target));
                    return;
                case 17:
                    this.bDisableTabStop = ((DevExpress.Xpf.Bars.BarCheckItem)(target));
                    return;
                case 18:
                    this.bVisible = ((DevExpress.Xpf.Bars.BarCheckItem)(target));
                    return;
                case 19:
                    this.tooltipTools = ((DevExpress.Xpf.Ribbon.BarButtonGroup)(target));
                    return;
                case 20:
                    this.bFontColor = ((DevExpress.Xpf.Office.UI.BarSplitButtonColorEditItem)(target));
                    return;
                case 21:
                    this.bFillColor = ((DevExpress.Xpf.Office.UI.BarSplitButtonColorEditItem)(target));
                    return;
                case 22:
                    this.headerRibbon = ((DevExpress.Xpf.Ribbon.RibbonControl)(target));
                    return;
                case 23:
                    this.GridDetail = ((System.Windows.Controls.Grid)(target));
                    return;
                case 24:
                    this.GridRowDesign = ((System.Windows.Controls.RowDefinition)(target));
                    return;
                case 25:
                    this.GridRowAttachments = ((System.Windows.Controls.RowDefinition)(target));
                    return;
                case 26:
                    this.GridRowInfos = ((System.Windows.Controls.RowDefinition)(target));
                    return;
                case 27:
                    this.GridRowForm = ((System.Windows.Controls.RowDefinition)(target));
                    return;
                case 28:
                    this.GridRowInfos2 = ((System.Windows.Controls.RowDefinition)(target));
                    return;
                case 29:
                    this.GridAttachments = ((System.Windows.Controls.Grid)(target));
                    return;
                case 30:
                    this.wpAttachments = ((System.Windows.Controls.WrapPanel)(target));
                    return;
                case 31:
                    this.GridForm = ((System.Windows.Controls.Grid)(target));
                    return;
                case 32:
                    this.StackPanelButtons = ((System.Windows.Controls.StackPanel)(target));
                    return;
                case 33:
                    this.GridRecordInfo = ((System.Windows.Controls.Grid)(target));
                    return;
                case 34:
                    this.tbRecordInfo = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 35:
                    this.SettingsGridSplitter = ((Velrinex.Client.Windows.Controls.HideableGridSplitter)(target));
                    return;
                case 36:
                    this.GridSettings = ((System.Windows.Controls.Grid)(target));
                    return;
                case 37:
                    ((System.Windows.Controls.Grid)(target)).MouseEnter += new System.Windows.Input.MouseEventHandler(this.GridDesignModeGridMouseEnter);
                    ((System.Windows.Controls.Grid)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(this.GridDesignModeGridMouseLeave);
                    ((System.Windows.Controls.Grid)(target)).MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.ButtonClose_Click);
                    return;
                case 38:
                    this.spMenu = ((System.Windows.Controls.StackPanel)(target));
                    return;
                case 39:
                    this.btnBackToMainMenu = ((Velrinex.Client.Windows.Controls.VelrinexButton)(target));
                    return;
                case 40:
                    this.SaveButton = ((Velrinex.Client.Windows.Controls.VelrinexButton)(target));
                    return;
                case 41:
                    this.btnSetAsDefaultDesign = ((Velrinex.Client.Windows.Controls.VelrinexButton)(target));
                    return;
                case 42:
                    this.btnAddNewDesktopExtension = ((Velrinex.Client.Windows.Controls.VelrinexButton)(target));
                    return;
                case 43:
                    this.CcGridSettingsContent = ((System.Windows.Controls.ContentControl)(target));
                    return;
                case 44:
                    this.DetailViewExSettingsContent = ((System.Windows.Controls.Grid)(target));
                    return;
                case 45:
                    this.SelectionDetailView = ((Velrinex.Client.Windows.Controls.VelrinexSettingNameSelection)(target));
                    return;
                case 46:
                    this.SwitchToDesignMode = ((Velrinex.Client.Windows.Controls.VelrinexButton)(target));
                    return;
                case 47:
                    this.SelectionDesktopExtensions = ((Velrinex.Client.Windows.Controls.VelrinexSettingNameSelection)(target));
                    return;
                case 48:
                    this.IconsVisibilityTab = ((System.Windows.Controls.Grid)(target));
                    return;
                case 49:
                    this.ButtonsVisibilityTab = ((System.Windows.Controls.Grid)(target));
                    return;
                case 50:
                    this.DesignModeEditor = ((System.Windows.Controls.Grid)(target));
                    return;
                case 51:
                    this.FelderTextBlock = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 52:
                    this.FieldsTabItem = ((DevExpress.Xpf.Core.DXTabItem)(target));
                    return;
                case 53:
                    this.FieldTreeView = ((Velrinex.Client.Controls.Dashboard.SettingsBar.DatabaseObjectFieldsTreeViewControl)(target));
                    return;
                case 54:
                    this.ObjectsTabItem = ((DevExpress.Xpf.Core.DXTabItem)(target));
                    return;
                case 55:
                    this.ChildObjectsListBox = ((System.Windows.Controls.ListBox)(target));
                    this.ChildObjectsListBox.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.ChildObjectsListBoxMouseDoubleClicked);
                    return;
                default:
                    this.isClosing = true;
                    return;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal System.Delegate CreateEventHandler(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (isClosing) {
                return;
            }
            isClosing = true;
            System.Uri resourceLocater = new System.Uri("/Velrinex.Client.Common.Windows.Controls;component/windows/controls/munixodetailview" +
                    ".xaml", System.UriKind.Relative);
            
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        private async void BackToMainMenuClicked(object sender, RoutedEventArgs e)
        {
            await this.BackToMainMenu(e);
        }

        private async void SelectionDesktopExtensionsOnOpenEditor(SettingObjectModel? setting)
        {
            this.DeactivateExtension();

            if (setting == null)
                return;

            this.LuaExtensionSetting = setting;

            this.Dispatcher.Invoke(() => { this.Cursor = Cursors.Wait; }); 

            await this.OpenLuaExtensionEditor(this.LuaExtensionSetting);

            this.Dispatcher.Invoke(() => { this.Cursor = null; });
        }

        private async Task ApplySettingAsync(SettingObjectModel? setting = null)
        {
            this.DeactivateExtension();
            if (setting == null)
                return;

            this.LuaExtensionSetting = setting;

            this.Dispatcher.Invoke(() => { this.Cursor = Cursors.Wait; });

            await this.OpenLuaExtensionEditor(this.LuaExtensionSetting);

            this.Dispatcher.Invoke(() => { this.Cursor = null; });
        }

        private async Task LoadDataAsync()
        {
            await this.BackToMainMenu(new RoutedEventArgs());
        }

        private async Task UpdateViewAsync()
        {
            await this.OpenLuaExtensionEditor(null);
        }

        private async Task InitializeAsync2()
        {
            await this.OpenLuaExtensionEditor(null);
        }

        private async Task SaveChangesAsync()
        {
            await this.BackToMainMenu(new RoutedEventArgs());
        }

        private bool IsButtonAllowed(VelrinexButton button)
        {
            return !this.recentKeys.Contains(button.Name);
        }

        private async void SelectionDesktopExtensionsOnItemSelectionChanged(SettingObjectModel? setting)
        {
            this.DeactivateExtension();
            if (setting == null)
                return;

            this.LuaExtensionSetting = setting;
            this.Dispatcher.Invoke(() => { this.Cursor = Cursors.Wait; }); 

            await this.InitExtension(this.LuaExtensionSetting);

            this.Dispatcher.Invoke(() => { this.Cursor = null; });
        }
    }
}
