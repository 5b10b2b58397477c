using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;

using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Common.Models.Grid;


using Velrinex.Client.Windows.DataLayer;

using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDetailView.xaml
    /// </summary>
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        /// <summary>
        /// The words of the record info line under the form (created/changed on ... by ..., the
        /// record's state and its note).
        /// </summary>
        private static class MessageTexts
        {
            public const string Created = "Created";
            public const string Changed = "Changed";
            public const string By = "by";
            public const string Unknown = "unknown";
            public const string Note = "Note";
        }

        /// <summary>
        /// The user as the record info line shows them: the given name parts that are not empty,
        /// separated by blanks.
        /// </summary>
        private string FormatUserName(string part1, string part2, string part3)
        {
            return string.Join(" ", new[] { part1, part2, part3 }.Where(part => !string.IsNullOrWhiteSpace(part)));
        }

        #region Interfaces

        /// <summary>
        /// Refreshes the view from tbDataset. Field values are pushed into the bound inputs, then
        /// child controls reload, then record info, attachments, caption, ribbon, extensions, and
        /// finally the scripted load event runs.
        /// </summary>
        public async Task ShowData(ServerConnectorDataTable objToShow, bool bWithChildDatabaseObjects, bool showNotThisControl = false, bool showAttachedObjects = true)
        {
            await this.PrepareShowDataAsync();

            if (this.ActiveControls is not null)
            {
                // When showNotThisControl is true, fields with IsControl set keep their displayed
                // value and are skipped entirely.
                foreach (VelrinexControlField cControlField in this.ActiveControls.Where(o => showNotThisControl ? o != this.showNotThisControl : true))
                {
                    // SetFieldAsync is only awaited when the value differs, so unchanged inputs
                    // are not rewritten.
                    if (cControlField.Value != this.ConnectorDataTable.Fields[cControlField.Fieldname].Value)
                    {
                        await cControlField.SetField(this.ConnectorDataTable.Fields[cControlField.Fieldname]);
                    }

                    // The clone becomes the baseline for change detection. It is taken for every
                    // processed field, even when no value was written, so the field reads as
                    // unchanged right after a show.
                    cControlField.ResetModified();
                    cControlField.UpdateButtonState();
                }
            }

            this.UpdateFieldStates();

            if (bWithChildDatabaseObjects)
            {
                foreach (UIElement cControl in this.DetailControls)
                {
                    VelrinexGrid? cGrid = cControl as VelrinexGrid;
                    if (cGrid is not null)
                    {
                        // A grid with no control setting always reloads. A configured grid reloads
                        // only while active and bound to a master dataset, so inactive tabs skip
                        // the load.
                        if (this.GetControlSetting(cControl) is null || (this.IsRealVisible(cControl) && cGrid.MasterDataset is not null))
                        {
                            await this.LoadGridDataAsync(cGrid, true);
                        }

                        continue;
                    }

                    VelrinexPropertyGrid? cPropertyGrid = cControl as VelrinexPropertyGrid;
                    if (cPropertyGrid is not null)
                    {
                        if (this.GetControlSetting(cControl) is null || this.IsRealVisible(cControl))
                        {
                            await this.LoadGridDataAsync(cPropertyGrid, true);
                        }

                        continue;
                    }

                    IDetailViewDetailControl? cDetailControl = cControl as IDetailViewDetailControl;
                    if (cDetailControl is not null)
                    {
                        if (this.GetControlSetting(cControl) is null || this.IsRealVisible(cControl))
                        {
                            await cDetailControl.ShowDetailsAsync(this.GetFocusedFieldName());
                        }

                        continue;
                    }

                    // Unlike the other detail controls, a dashboard without a control setting is
                    // only refreshed if IsControlActive reports it active.
                    VelrinexDashboardOld? cDashboard = cControl as VelrinexDashboardOld;
                    if (cDashboard is not null && this.IsRealVisible(cControl))
                    {
                        await cDashboard.RefreshDataAsync();
                    }
                }
            }

            // This is read after the child controls have loaded, so it reflects the focus as it
            // stands once they are shown.
            this.focusedFieldName = this.GetFocusedFieldName();

            // In edit mode the record info line is always cleared.
            if (this.EditMode != eDataSetEditMode.Edit)
            {
                string strRecordInfo = string.Empty;
                string strName = this.ConnectorDataTable.ObjectName;

                // The length check guards Substring against names shorter than four characters.
                // Record info is only built for names starting with "@tmp" and when it is not
                // hidden; otherwise the text stays empty.
                if (strName.Length >= 4 && strName.Substring(0, 4) == "@tmp" && !await this.IsRecordInfoHiddenAsync())
                {
                    SafeDictionary<string, cField> cFields = this.ConnectorDataTable.Fields;
                    DateTime dtCreated = cFields["<61602>"].ValueDateTime;
                    DateTime dtChanged = cFields["<61650>"].ValueDateTime;

                    strRecordInfo = string.Concat(new string[]
                    {
                        MessageTexts.Created, "<5330>", dtCreated.ToShortDateString(), "<5330>", dtCreated.ToShortTimeString(), "<5330>",
                        MessageTexts.By, "<5330>",
                        this.FormatUserName(cFields["<8528>"].ValueString, cFields["<8562>"].ValueString, cFields["<8606>"].ValueString),
                        "<221740>",
                        MessageTexts.Changed, "<5330>", dtChanged.ToShortDateString(), "<5330>", dtChanged.ToShortTimeString(), "<5330>",
                        MessageTexts.By, "<5330>",
                        this.FormatUserName(cFields["<8408>"].ValueString, cFields["<8442>"].ValueString, cFields["<8486>"].ValueString),
                        "<221750>",
                        this.RecordStateText ?? MessageTexts.Unknown
                    });

                    // The note segment is appended only when the dataset carries that field, so
                    // datasets without it still get the created and changed info.
                    if (cFields.ContainsKey("<61782>"))
                    {
                        strRecordInfo = string.Concat(strRecordInfo, "<221740>", MessageTexts.Note, "<94244>", cFields["<61782>"].ValueString);
                    }
                }

                this.tbRecordInfo.Text = strRecordInfo;
            }
            else
            {
                this.tbRecordInfo.Text = string.Empty;
            }

            if (showAttachedObjects)
            {
                await this.AttachEvents(null, false);
            }

            this.UpdateCaption(this.caption);
            this.RefreshRibbon();

            await this.DesktopExtensions.LoadAsync(this, null);
            await this.DesktopExtensions.RefreshAsync(null, false);

            // This is the last step, so scripts handling EventLoad see fields, child grids and
            // extensions already refreshed.
            await this.Connector.DoPluginEvent(this, new EventAfterShowData(this), "EventLoad");
        }

        #endregion Interfaces

        /// <summary>
        /// Works out for every field control whether its field can be edited in the record's
        /// current mode (see ConfigureFieldState); the group names seen so far are shared across
        /// the controls.
        /// </summary>
        private void UpdateFieldStates()
        {
            cFieldNames groupNames = new cFieldNames();
            foreach (VelrinexControlField controlField in this.ActiveControls)
            {
                this.ConfigureFieldState(controlField, groupNames);
            }
        }

        /// <summary>
        /// The controls of the layout that show child records or other content (lists, property
        /// grids, detail controls, dashboards): every element but the field controls and groups.
        /// </summary>
        private IEnumerable<UIElement> DetailControls
        {
            get { return this.CollectElements(false).Where(element => element is not LayoutGroup); }
        }

        /// <summary>
        /// The field name of the field control that has the focus, or null when none has.
        /// </summary>
        private string GetFocusedFieldName()
        {
            return this.currentField?.Fieldname;
        }

        /// <summary>
        /// The child objects of the record that the view's child lists show, by list (filled by
        /// CreateChildObjectControl).
        /// </summary>
        private readonly Dictionary<UIElement, cChildDatabaseObject> childObjectsByControl = new Dictionary<UIElement, cChildDatabaseObject>();

        /// <summary>
        /// The record's state as the record info line shows it; set by whoever knows it (the
        /// line shows "unknown" without).
        /// </summary>
        public string RecordStateText { get; set; }

        /// <summary>
        /// Before values are shown, the layout is brought up to date, so that the field controls
        /// InitForm built are in place.
        /// </summary>
        private async Task PrepareShowDataAsync()
        {
            await this.InitializeLayoutAsync();
        }

        /// <summary>
        /// The stored design of a child list of the layout (found by the list's name), or null when
        /// the list has none.
        /// </summary>
        private DetailGridSettingObjectModel? GetControlSetting(UIElement control)
        {
            string name = (control as FrameworkElement)?.Name;
            return this.detailGridSettings.Find(setting => setting.GridName == name);
        }

        /// <summary>
        /// Loads a child list with the records of its child object that belong to the shown record:
        /// the child's link field equals the record's parent field (the record's key when the child
        /// object names no parent field).
        /// </summary>
        private async Task LoadGridDataAsync(VelrinexGrid grid, bool forceRefresh)
        {
            if (!this.childObjectsByControl.TryGetValue(grid, out cChildDatabaseObject childObject))
                return;

            string parentValue = string.IsNullOrEmpty(childObject.ParentFieldName)
                ? this.ActiveGUID
                : this.ConnectorDataTable.Fields[childObject.ParentFieldName].ValueString;
            cFilter filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, childObject.LinkFieldName, eFieldComparison.Equal, parentValue));
            grid.ParentGUID = this.ActiveGUID;
            grid.SetFilter(filter);
            await grid.RefreshAsync(forceRefresh);
        }

        /// <summary>
        /// A property grid shows the properties of the shown record.
        /// </summary>
        private async Task LoadGridDataAsync(VelrinexPropertyGrid propertyGrid, bool forceRefresh)
        {
            await propertyGrid.ShowData(this.ActiveGUID);
        }

        /// <summary>
        /// The record info line counts as hidden while its row of the view is not shown.
        /// </summary>
        private Task<bool> IsRecordInfoHiddenAsync()
        {
            return Task.FromResult(this.GridRecordInfo.Visibility != Visibility.Visible);
        }

        /// <summary>
        /// The view's caption field holds the design it was loaded with (a JSON layout, empty for
        /// none); a design that carries a caption gives the view's tab that caption.
        /// </summary>
        private void UpdateCaption(string design)
        {
            if (string.IsNullOrEmpty(design))
                return;

            var jsonElement = new JsonElement(design);
            if (jsonElement.Elements.Exists(JsonConstants.Caption))
                this.TabCaption = jsonElement.Elements[JsonConstants.Caption].ToString();
        }

        /// <summary>
        /// The italic and visible buttons of the design ribbon show the state of the selected controls.
        /// </summary>
        private void RefreshRibbon()
        {
            if (this.SelectedControls == null)
                return;

            this.bItalic.IsChecked = this.SelectedControls.GetFontItalic(string.Empty);
            this.bVisible.IsChecked = this.SelectedControls.GetVisible(string.Empty);
        }

        private DetailViewExtensions desktopExtensions;

        /// <summary>
        /// The desktop extensions (Lua buttons) of the view.
        /// </summary>
        private DetailViewExtensions DesktopExtensions => this.desktopExtensions ??= new DetailViewExtensions(this);

        /// <summary>
        /// The desktop extensions of a detail view: the view's extension models become view models
        /// (per control of the view), and the ones of the active control are shown on the desktop.
        /// </summary>
        private sealed class DetailViewExtensions
        {
            private readonly VelrinexDetailViewEx view;

            public DetailViewExtensions(VelrinexDetailViewEx view)
            {
                this.view = view;
            }

            /// <summary>
            /// Builds the view models of the view's extension models for the control (the view
            /// itself when none is given); an extension runs its script in the view.
            /// </summary>
            public Task LoadAsync(ILuaExtensionContainer container, object? control)
            {
                object key = control ?? this.view;
                var viewModels = new List<DesktopExtensionViewModel>();
                foreach (DesktopExtensionModel model in this.view.CurrentExtensionModels ?? new List<DesktopExtensionModel>())
                {
                    var viewModel = new DesktopExtensionViewModel(model);
                    viewModel.SetupLuaCallbacksFor(container, model);
                    viewModels.Add(viewModel);
                }

                this.view.extensionViewModels[key] = viewModels;
                return Task.CompletedTask;
            }

            /// <summary>
            /// Shows the extensions of the control (the view itself when none is given) on the
            /// desktop; force shows them even when the desktop shows them already.
            /// </summary>
            public Task RefreshAsync(object? control, bool force)
            {
                var desktop = this.view.Desktop;
                if (desktop == null || !this.view.extensionViewModels.TryGetValue(control ?? this.view, out List<DesktopExtensionViewModel> viewModels))
                    return Task.CompletedTask;

                if (!force && viewModels.All(desktop.DesktopExtensions.Contains))
                    return Task.CompletedTask;

                desktop.DesktopExtensions.Clear();
                foreach (DesktopExtensionViewModel viewModel in viewModels)
                    desktop.DesktopExtensions.Add(viewModel);
                return Task.CompletedTask;
            }
        }
    }
}
