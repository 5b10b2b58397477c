using DevExpress.Xpf.Bars;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDetailView.xaml
    /// </summary>
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        public BitmapSource ConvertToBitmapSource(UIElement element, int width, int height)
        {
            // Renders at 320 DPI. The pixel size comes from width and height, while the drawn
            // rectangle uses the element's RenderSize in device-independent units.
            var target = new RenderTargetBitmap(width, height, 320, 320, PixelFormats.Pbgra32);

            var transformBrush = new VisualBrush(element);

            var transformVisual = new DrawingVisual();
            var result = transformVisual.RenderOpen();

            result.DrawRectangle(transformBrush, null, new Rect(new System.Windows.Point(0, 0), new System.Windows.Point(element.RenderSize.Width, element.RenderSize.Height)));

            // The mask is pushed after the only draw and right before Close, so it has no effect
            // on what is drawn.
            result.PushOpacityMask(transformBrush);
            result.Close();

            target.Render(transformVisual);

            return target;
        }

        /// <summary>
        /// Liefert aktuelle Setting zurück.
        /// </summary>
        public string GetCurrentSetting()
        {
            return caption;
        }

        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            // The key, control-change and visibility handlers are attached once only, because
            // Loaded fires again each time the view re-enters the visual tree. The glyphs below
            // are reassigned on every load.
            if (!isInitialized)
            {
                isInitialized = true;

                PreviewKeyDown += VelrinexDetailView_PreviewKeyDown;
                ActiveControlChanged += ActiveControlChangedDeleteVariables;
                IsVisibleChanged += UpdateDesignModeRibbon;

                FontSize = 14;
                GridMain.Background = Brushes.Transparent;
            }

            SetButtonBarItemImage(bGrowFont, GridMainNew.Resources["iFontSizeGrow"] as Canvas);
            SetButtonBarItemImage(bReduceFont, GridMainNew.Resources["iFontSizeReduce"] as Canvas);
            SetButtonBarItemImage(bFontColor, GridMainNew.Resources["iFontStyle"] as Canvas);
            SetButtonBarItemImage(bFillColor, GridMainNew.Resources["iCellFormat"] as Canvas);
        }

        /// <summary>
        /// The generic script loads before the form-specific one, so the form script can build on
        /// it. async void means exceptions here are not observed by any caller.
        /// </summary>
        private async void ActiveControlChangedDeleteVariables(object sender, EventArgs e)
        {
            ClearControlJumplist();
            await LoadLua("VelrinexDetailView");
            await LoadLua($"VelrinexDetailView_{GetCurrentFormID()}");
            AssignFontColorChange();
        }

        private void OnDesignerButtonClicked(object sender, RoutedEventArgs e)
        {
            SetDesignMode(false);
        }

        private void OnFormLayoutChanged(object sender, EventArgs e)
        {
            if (layoutControl.Controller.Selection == null)
                return;

            // Initialized can fire for each new control, and the matching unsubscribe happens in
            // UnwireLayoutEvents. Subscribing twice on the same selection would invoke the handler
            // twice.
            layoutControl.Controller.Selection.SelectionChanged += OnLayoutSelectionChanged;
        }

        private void InitializeLayoutControl()
        {
            // The old control must be unhooked and removed from GridForm before the new one is
            // created. Otherwise both controls would stay in the tree and keep firing events.
            UnwireLayoutEvents(layoutControl);
            layoutControl = CreateLayoutControl();
            WireLayoutEvents(layoutControl);
        }

        private LayoutControl CreateLayoutControl()
        {
            LayoutControl control = new LayoutControl();
            NameScope.SetNameScope(control, new NameScope());
            FormHoverRecord = null;
            GridMain.Background = Brushes.Transparent;
            GridAttachments.Background = Brushes.White;
            GridRecordInfo.Background = Brushes.Transparent;
            StackPanelButtons.Background = Brushes.WhiteSmoke;
            control.ShowSelectedItem = false;
            control.Orientation = Orientation.Horizontal;
            return control;
        }

        private void WireLayoutEvents(LayoutControl control)
        {
            GridForm.Children.Add(control);
            control.Loaded += OnLayoutControlLoaded;
            control.Initialized += OnFormLayoutChanged;
            control.Unloaded += OnDesignerButtonClicked;
        }

        private void UnwireLayoutEvents(LayoutControl control)
        {
            if (control == null)
                return;

            // This uses the field rather than the parameter. The two are the same object only
            // because InitializeLayoutControl calls it before reassigning the field.
            if (layoutControl.Controller.Selection != null)
                layoutControl.Controller.Selection.SelectionChanged -= OnLayoutSelectionChanged;

            control.Loaded -= OnLayoutControlLoaded;
            control.Initialized -= OnFormLayoutChanged;
            control.Unloaded -= OnDesignerButtonClicked;
            GridForm.Children.Remove(control);
            layoutControl.Children.Clear();
            control.Children.Clear();
        }

        public List<UIElement> GetSelectedControls()
        {
            return layoutControl.Controller.Selection.SelectedItems.OfType<VelrinexControlField>().Cast<UIElement>().ToList();
        }

        private void OnLayoutSelectionChanged(object sender, LayoutControlSelectionChangedEventArgs e)
        {
            DesignConnector.SetActiveDetailView(Parent, this, layoutControl);

            // The handler is copied to a local so a concurrent unsubscribe cannot null it between
            // the check and the call.
            DetailViewSelectionChanged tmp = selectionChangedHandler;
            if (tmp != null)
            {
                // Listeners receive the controls now selected in the layout.
                CSelectedControls selected = new CSelectedControls();
                selected.AddRange(GetSelectedControls());
                tmp(sender, selected);
            }
        }

        /// <summary>
        /// The record the mouse last hovered over on the form; a new layout starts without one.
        /// </summary>
        private object FormHoverRecord { get; set; }

        /// <summary>
        /// Once the layout control is loaded, the colour buttons follow the active control.
        /// </summary>
        private void OnLayoutControlLoaded(object sender, RoutedEventArgs e)
        {
            AssignFontColorChange();
        }

        /// <summary>
        /// The access keys (Alt+letter jumps to a control) are registered anew by the controls
        /// of the active control's form.
        /// </summary>
        private void ClearControlJumplist()
        {
            controlsByKey.Clear();
        }

        /// <summary>
        /// The id of the form the view shows: the object name of its record, empty before a
        /// record is loaded.
        /// </summary>
        private string GetCurrentFormID()
        {
            return ConnectorDataTable?.ObjectName ?? string.Empty;
        }

        /// <summary>
        /// Runs the view's Lua script scriptName: the file scriptName.lua in the script directory
        /// (LuaHelper.GetScriptDirectory), with the desktop's Lua engine. Without the file or a
        /// desktop nothing runs; a failing script is logged by the engine.
        /// </summary>
        private async Task LoadLua(string scriptName)
        {
            string file = System.IO.Path.Combine(Velrinex.Client.Controls.Dashboard.Utility.Helpers.LuaHelper.GetScriptDirectory(), scriptName + ".lua");
            if (Desktop?.LuaFactory == null || !System.IO.File.Exists(file))
                return;

            await Desktop.LuaFactory.Create(Connector, Desktop, scriptName).Execute(System.IO.File.ReadAllBytes(file), scriptName, true);
        }

        /// <summary>
        /// The font and fill colour buttons act only while the active control can take colours
        /// (a control with font settings, such as a field).
        /// </summary>
        private void AssignFontColorChange()
        {
            bool canTakeColours = ActiveControl is IFormDesignerControlWithFont;
            bFontColor.IsEnabled = canTakeColours;
            bFillColor.IsEnabled = canTakeColours;
        }
    }

    /// <summary>
    /// Connects the form designer with the detail view being designed: the view whose layout
    /// selection changed last, with its layout control and the element that holds it.
    /// </summary>
    public static class DesignConnector
    {
        public static DependencyObject ActiveParent { get; private set; }

        public static VelrinexDetailViewEx ActiveDetailView { get; private set; }

        public static LayoutControl ActiveLayoutControl { get; private set; }

        public static void SetActiveDetailView(DependencyObject parent, VelrinexDetailViewEx detailView, LayoutControl layoutControl)
        {
            ActiveParent = parent;
            ActiveDetailView = detailView;
            ActiveLayoutControl = layoutControl;
        }
    }
}
