using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Controls.DefaultControls.SelectionBoxHelpers;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexSelectionbox : UserControl, IDisposable
    {
        public static readonly DependencyProperty ConnectorProperty;
        public static readonly DependencyProperty ConnectorDataTableProperty;
        public static readonly DependencyProperty FieldProperty;
        public static readonly DependencyProperty ListFilterProperty;
        public static readonly DependencyProperty MaxLengthProperty;
        public static readonly DependencyProperty ValueChangedCommandProperty;
        public static readonly DependencyProperty ValueGuidProperty;
        public static readonly DependencyProperty DesktopProperty;
        private readonly cFieldNames fieldNames = new cFieldNames();
        private VelrinexDetailViewEx detailView;
        private bool isLoaded;
        private VelrinexGrid ContentGrid;
        private PopupGrid popupGrid;
        private string PendingFilterText;
        /// <summary>
        /// Set at construction; the box has not shown a value yet.
        /// </summary>
        private bool initial;
        private bool isSettingValue;
        private bool isFocusWithin;
        private bool filterChanged;
        private bool isFilterActive;
        private bool isDropdownOpen;
        private bool isSearching;
        private string SelectedText;
        private bool isEnabledState;
        private bool isSelectionChanged;
        private bool isBusy;
        private bool isReady;
        private bool IsPopupShown;
        private SelectionBoxButtonHelper buttonHelper;
        private bool selectionPending;
        private bool popUpClosingField;
        private DashboardVariableWithValueSelectedItemModel selectedItem;
        private List<DashboardVariableWithValueSelectedItemModel> selectedItems;
        private string selectedGuidField;
        private bool clearButtonEnabledField;
        private bool isInitializing;
        private bool filtering;
        private EventHandler selectionChangedHandler;
        private RoutedEventHandler loadedAll;
        private OpenRecordInDetailViewEventHandler openRecordHandler;

        #region Input state
        // State the key and filter handlers keep while the user works in the box.

        /// <summary>Set when the last step of the selection came from the keyboard.</summary>
        private bool IsKeyboardInput { get; set; }

        /// <summary>Set while Enter or Tab writes the chosen value.</summary>
        private bool IsCommitting { get; set; }

        /// <summary>Set while the user is typing in the filter box.</summary>
        private bool IsTyping { get; set; }

        /// <summary>Whether the filter box has the keyboard focus.</summary>
        private bool IsFilterFocused { get; set; }

        /// <summary>Set when the filter list has been opened.</summary>
        private bool IsFilterOpen { get; set; }

        /// <summary>Set when the arrow keys moved in the list, so Enter commits the focused row even with an empty filter.</summary>
        private bool isKeyNavigation;

        /// <summary>
        /// Whether the filter box holds text; cleared when a typed edit settles on an empty box.
        /// </summary>
        private bool hasFilterText;

        /// <summary>
        /// While set, a settled edit in the filter box does not refilter the list.
        /// </summary>
        private bool IsFilterSuppressed { get; set; }

        /// <summary>Caret position put back into the filter box after the list was filtered.</summary>
        private int _caret;

        /// <summary>Set once _caret holds the position to put back.</summary>
        private bool _caretCalculated;
        #endregion

        private RoutedEventHandler clickHandler;
        private RoutedEventHandler keyDownHandler;
        private RoutedEventHandler gotKeyboardFocusHandler;
        private RoutedEventHandler previewMouseLeftButtonDownHandler;
        private EventHandler requestSendToTopHandler;
        private EventHandler openedHandler;
        private DelayHelper DebounceHelper;
        private string previousText;
        internal Grid MainGrid;
        internal Grid FilterGrid;
        internal ColumnDefinition ColButton;
        internal TextBox FiltertextBox;
        internal Viewbox FilterButtonNew;
        internal System.Windows.Shapes.Path PathButton;
        internal Button FilterButton;
        internal Image ButtonImage;
        internal NonTopmostPopup RegularPopup;

        /// <summary>
        /// UseRegularPopup, IsButtonAddNewVisible, IsButtonInfoVisible and IsButtonClearVisible all
        /// go through this helper. It must be assigned before any of them are used.
        /// </summary>
        public SelectionBoxButtonHelper SelectionBoxButtonHelper { get => buttonHelper; set { buttonHelper = value; } }
        public bool UseRegularPopup
        {
            get { return this.isReady; }
            set
            {
                this.isReady = value;
                // Turning on the regular popup disables the filter button, and turning it off
                // enables it again, so the two states never show at the same time.
                this.SelectionBoxButtonHelper.ButtonFilterEnabled = !value;
            }
        }

        public int MaxLength
        {
            get { return (int)this.GetValue(MaxLengthProperty); }
            set
            {
                this.SetValue(MaxLengthProperty, value);
            }
        }

        public RelayCommand ValueChangedCommand
        {
            get { return (RelayCommand)this.GetValue(ValueChangedCommandProperty); }
            set
            {
                this.SetValue(ValueChangedCommandProperty, value);
            }
        }
        public Velrinex.Client.Controls.Dashboard.Interfaces.IParent Desktop
        {
            get { return (Velrinex.Client.Controls.Dashboard.Interfaces.IParent)this.GetValue(DesktopProperty); }
            set
            {
                this.SetValue(DesktopProperty, value);
            }
        }
        public string ValueGuid
        {
            get { return (string)this.GetValue(ValueGuidProperty); }
            set
            {
                this.SetValue(ValueGuidProperty, value);
            }
        }

        /// <summary>
        /// Forwards to the filter text box instead of the control's own Foreground, so it hides the
        /// inherited UserControl property.
        /// </summary>
        public Brush Foreground { get => this.FiltertextBox.Foreground; set => this.FiltertextBox.Foreground = value; }
        public bool IsButtonAddNewVisible
        {
            get { return this.SelectionBoxButtonHelper.IsAddNewVisible; }
            set
            {
                this.SelectionBoxButtonHelper.IsAddNewVisible = value;
            }
        }
        public bool IsButtonInfoVisible
        {
            get { return this.SelectionBoxButtonHelper.IsInfoVisible; }
            set
            {
                // The info button shows only when the caller asks for it and both the field and
                // the connector table allow it. Each allows it when its information text is empty,
                // when the user is an administrator, or when the text equals "cangebis_support". A
                // null Field or ConnectorDataTable counts as empty here, but a non-empty text also
                // reads Connector.IsAdmin, so Connector must then be set.
                this.SelectionBoxButtonHelper.IsInfoVisible =
                    value &&
                    (string.IsNullOrEmpty(Field?.Description) || Connector.IsAdmin || Field.Description == "cangebis_support")
                    && (string.IsNullOrEmpty(ConnectorDataTable?.ConnectorInformation) || Connector.IsAdmin || ConnectorDataTable.ConnectorInformation == "cangebis_support");
            }
        }
        /// <summary>
        /// Whether the lookup list below the box is open; opening shows the popup grid under the
        /// filter text box, closing hides it and releases the mouse capture.
        /// </summary>
        /// <summary>
        /// Captions of grid control fields whose ILike filters are to be cleaned; empty at
        /// construction.
        /// </summary>
        public List<string> GridControlFieldCaptionsToCleanFromILikeFilters { get; set; }

        /// <summary>
        /// Keeps the buttons' read-only state in step with IsEnabled after construction.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.SelectionBoxButtonHelper.IsReadOnly = !this.IsEnabled;
        }

        /// <summary>
        /// Set by the detail view's field: the box takes part in Tab and Up/Down navigation.
        /// </summary>
        public bool Keyboard_EnableTabAndUpDownNavigations { get; set; }

        /// <summary>
        /// Name of the referenced table's field whose value the box shows.
        /// </summary>
        public string DisplayFieldName { get; set; }

        public bool IsDropDownOpen
        {
            get { return this.popupGrid != null && this.popupGrid.IsOpen; }
            set
            {
                if (value)
                    this.ShowPopup(this.FiltertextBox);
                else
                    this.ClosePopup();
            }
        }

        public bool IsButtonClearVisible
        {
            get { return this.SelectionBoxButtonHelper.IsClearVisible; }
            set
            {
                // The clear button shows only when there is something to clear: a stored
                // ValueGuid, a selected item or a selected guid. It is also hidden when the box is
                // read-only or ClearButtonEnabled is false. The result is computed once, when the
                // setter runs, so it does not follow later value changes by itself.
                this.SelectionBoxButtonHelper.IsClearVisible = value && !IsReadOnly && ClearButtonEnabled && (!string.IsNullOrEmpty(this.ValueGuid) || this.SelectedItem != null || !string.IsNullOrEmpty(this.SelectedGuid));
            }
        }

        private bool ReadSelectionPending()
        {
            return this.selectionPending;
        }

        private void WriteSelectionPending(bool value)
        {
            this.selectionPending = value;
        }

        /// <summary>
        /// Reports false until the popup grid has been created.
        /// </summary>
        public bool PopupIsOpen { get { return this.popupGrid == null ? false : this.popupGrid.IsOpen; } }

        public bool PopUpClosing { get => this.popUpClosingField; private set => popUpClosingField = value; }

        /// <summary>
        /// Reads as false while the text box is not yet created, and writes are ignored until then.
        /// </summary>
        public bool IsReadOnly { get => this.FiltertextBox != null && this.FiltertextBox.IsReadOnly; set { if (this.FiltertextBox != null) this.FiltertextBox.IsReadOnly = value; } }
        /// <summary>
        /// Setting the tab stop also sets IsReadOnly to the opposite value. A box that takes tab
        /// focus therefore stays editable, and one that does not becomes read-only. The getter has
        /// no null guard, unlike the setter.
        /// </summary>
        public bool IsTabStop { get => this.FiltertextBox.IsTabStop; set { if (this.FiltertextBox != null) this.FiltertextBox.IsTabStop = value; IsReadOnly = this.FiltertextBox != null && !this.FiltertextBox.IsTabStop; } }


        public int TabIndex { get => this.FiltertextBox.TabIndex; set { if (this.FiltertextBox != null) this.FiltertextBox.TabIndex = value; } }
        public Brush Background
        {
            // Falls back to the text box background when the filter grid is not there. The setter
            // always writes the text box, so the two stay equal once both exist.
            get { return this.FilterGrid != null ? this.FilterGrid.Background : this.FiltertextBox.Background; }
            set { if (this.FilterGrid != null) this.FilterGrid.Background = value; this.FiltertextBox.Background = value; }
        }
        public Velrinex.Client.Controls.Dashboard.Models.VariableModels.DashboardVariableWithValueSelectedItemModel SelectedItem { get => selectedItem; set { selectedItem = value; } }
        public List<DashboardVariableWithValueSelectedItemModel> SelectedItems
        {
            get
            {
                return selectedItems;
            }
            set
            {
                selectedItems = value;
            }
        }
        public VelrinexDetailViewEx DetailViewEx
        {
            get => this.detailView; set
            {
                this.detailView = value;
                // Assigning a detail view replaces ConnectorDataTable with one built from the
                // view's current table and the ValueGuid at this moment. Set ValueGuid first if
                // the table should point at the selected record. Assigning null keeps the old
                // table.
                if (this.detailView != null)
                    this.ConnectorDataTable = new ServerConnectorDataTable(this.DetailViewEx.ConnectorDataTable.ObjectName, this.ValueGuid, this.fieldNames);
            }
        }
        public cField Field { get { return (cField)this.GetValue(FieldProperty); } set { this.SetValue(FieldProperty, value); } }

        public cFilter ListFilter { get { return (cFilter)this.GetValue(ListFilterProperty); } set { this.SetValue(ListFilterProperty, value); } }
        /// <summary>
        /// Only this control can change the selected guid. Callers read it, and it also counts as a
        /// value for the clear button check.
        /// </summary>
        public string SelectedGuid { get => selectedGuidField; private set => selectedGuidField = value; }
        public List<string> SelectedGuids { get; private set; }
        public bool ClearButtonEnabled { get => clearButtonEnabledField; set => clearButtonEnabledField = value; }
    }
}
