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

        /// <summary>
        /// Liefert aktuelle Setting zurück.
        /// </summary>
        [Obsolete("This function is not used anywhere and it might be removed in a later version.")]
        public string GetCurrentSetting(bool saveButtons)
        {
            return GetSettingsAsJson(saveButtons, false, LayoutWriteType.DesignModeSave);

        }

        public void SetCurrentSetting(bool setButtons)
        {
            // Caches the current layout JSON in caption, which GetCurrentSetting() then returns.
            caption = GetSettingsAsJson(setButtons, false, LayoutWriteType.DesignModeSave);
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

            AssignCanvasGlyph(bGrowFont, GridMainNew.Resources["iFontSizeGrow"] as Canvas);
            AssignCanvasGlyph(bReduceFont, GridMainNew.Resources["iFontSizeReduce"] as Canvas);
            AssignCanvasGlyph(bFontColor, GridMainNew.Resources["iFontStyle"] as Canvas);
            AssignCanvasGlyph(bFillColor, GridMainNew.Resources["iCellFormat"] as Canvas);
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
            EndDesignMode();
        }

        public async Task<bool> SaveDesign(string name, bool saveButtons, bool requestSaveFromDetailGrid = false)
        {
            ClearControls();
            await LoadLua("VelrinexDetailView");

            if (FormDesignerSaving != null)
            {
                // The saving handler runs on a thread-pool task, so handlers must not touch UI
                // objects without dispatching back to the UI thread.
                await Task.Factory.StartNew(() => FormDesignerSaving((LayoutControl)GetContainer(), GetCurrentFormID(), name));
            }

            this.layoutControl.RunConditionalFormattingRulesForForms();

            // Conditional formatting rules run first so the saved JSON reflects their current
            // results.
            bool saveOk = layoutControl.SaveInDataBase(GetSettingsAsJson(saveButtons, false, LayoutWriteType.DesignModeSave));

            string realObjectName = null;
            // Runs when a detail-grid save is requested and no detail-grid object model exists for
            // the current form ID, or when no name is given. realObjectName is only filled by the
            // lookup, so it stays null if the lookup is skipped because requestSaveFromDetailGrid
            // is false.
            if ((requestSaveFromDetailGrid && DetailGridSettingObjectManager.GetObjectModelByIdForDetailGrids(this, GetCurrentFormID(), out realObjectName) == null) || name == null)
            {
                // On server version 2 the form ID names the detail object. Otherwise the real
                // object name from the lookup is used, and the full type name of this view when
                // that is empty.
                string detailObjectName = SimpleVelrinexRESTWrapper.Instance().VelrinexVersion == 2 ? GetCurrentFormID() : (string.IsNullOrEmpty(realObjectName) ? this.GetType().FullName : realObjectName);

                var detailObject = GridSettingObjectManager.GetObjectModelByDetailObjectName(this, detailObjectName, false);

                string jsonDetailGrid;
                if (detailObject is null)
                {
                    // Splits the layout control's Tag on '=' and takes the second part, so the Tag
                    // must contain '='. A Tag without one throws here.
                    jsonDetailGrid = GridSettingObjectManager.GetDefaultSettingAsJSON(detailObjectName, name,
                        (int)ObjectType.DetailView, layoutControl.Tag.ToString().Split('=')[1], GetSettingAsJSON(saveButtons), true);
                }
                else
                {
                    jsonDetailGrid = detailObject.SettingObject.ToString();
                }

                // Only a non-empty JSON object whose "Result" is "false" aborts the save with
                // false. The layout has already been written to the database by this point, so
                // aborting does not undo that write.
                if (jsonDetailGrid != "false" && !string.IsNullOrEmpty(jsonDetailGrid) &&
                    Newtonsoft.Json.Linq.JObject.Parse(jsonDetailGrid)["Result"].ToString() == "false")
                    return false;
            }

            if (saveOk)
            {
                // After a successful save the layout control is rebuilt from scratch. The Lua
                // scripts are reloaded only when a saving handler is attached.
                InitializeLayoutControl();
                if (FormDesignerSaving != null)
                {
                    await LoadLua("VelrinexDetailView");
                    await LoadLua($"VelrinexDetailView_{GetCurrentFormID()}");
                }


                ProgramInformation.Instance.LogHint($"Layout für Detailview '{layoutControl.Tag}' {(name != "Username" ? $"als '{name}'" : "")} gespeichert.", MessageType.Normal, this);

                return saveOk;
            }
            // This message reports a failed load even though the save failed.
            ProgramInformation.Instance.LogHint($"Layout für Detailview {layoutControl.Tag} konnte nicht geladen werden!", MessageType.Error, this);
            return saveOk;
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

        public void ClearControls()
        {
            if (layoutControl != null)
            {
                ResetParentBackground();
            }

            ResetBackground();
            isDirty = false;
            RecordObject.ParentObject = null;
            controls.Clear();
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
                tmp(sender, Parent);
            }
        }

        private Velrinex.Client.Common.Models.Grid.DetailGridSettingObjectModel CheckForCompareExtObjectModelAndDetailGridSettingObjectModelByRealName(string realName, string nameWithExt)
        {
            var realObj = DetailGridSettingObjectManager.GetObjectModelByRealName(this, realName, nameWithExt);
            if (realObj == null)
                return null;

            // A model with neither an additional nor a real object name counts as no match.
            if (string.IsNullOrEmpty(realObj.AdditionalObjectName) && string.IsNullOrEmpty(realObj.RealObjectName))
                return null;

            return realObj;
        }
    }
}
