/*
 * Lets the user pick one field of a database object through a text box with a drop-down popup that
 * hosts a field tree. Once both Connector and SelectedDatabaseObject are set, AddPopup builds the
 * tree and popup, either from the SelectedDatabaseObject change callback or on Loaded. A new
 * SelectedFieldText that differs from the text box is pushed into the tree as its filter and opens
 * the popup. Picking a tree node fills SelectedField, copies the text box text to
 * SelectedFieldText and closes the popup. Focus moving outside the text box, popup or tree also
 * closes it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar
{
    /// <summary>
    /// Interaction logic for DatabaseObjectFieldsTreeViewControlSelectionBox.xaml
    /// </summary>
    public partial class DatabaseObjectFieldsTreeViewControlSelectionBox : UserControl, INotifyPropertyChanged
    {

        /// <summary>
        /// Stays null until AddPopup finds both Connector and SelectedDatabaseObject set; the
        /// filter and focus code depends on that.
        /// </summary>
        private PopupGrid MyPopupGrid; 
        public event PropertyChangedEventHandler PropertyChanged;

        public static readonly DependencyProperty SelectedFieldTextProperty =
                DependencyProperty.Register("SelectedFieldText", typeof(string), typeof(DatabaseObjectFieldsTreeViewControlSelectionBox), new PropertyMetadata(new PropertyChangedCallback(OnSelectedFieldTextChanged)));
        public string SelectedFieldText
        {
            get { return (string)GetValue(SelectedFieldTextProperty); }
            // WPF bindings write through SetValue directly, so this PropertyChanged is raised only
            // when code uses the CLR setter, while the dependency property callback runs in both
            // cases.
            set 
            { 
                if (this.SelectedFieldText != value)
                { 
                    SetValue(SelectedFieldTextProperty, value);
                    this.OnPropertyChanged(nameof(SelectedFieldText));
                }
            }
        }

        public static readonly DependencyProperty SelectedFieldProperty =
                DependencyProperty.Register("SelectedField", typeof(TileFieldViewModel), typeof(DatabaseObjectFieldsTreeViewControlSelectionBox));
        public TileFieldViewModel SelectedField
        {
            get { return (TileFieldViewModel)GetValue(SelectedFieldProperty); }
            set 
            { 
                SetValue(SelectedFieldProperty, value);
                this.OnPropertyChanged(nameof(SelectedField));
            }
        }

        public static readonly DependencyProperty ConnectorProperty =
                DependencyProperty.Register("Connector", typeof(Velrinex.Client.Common.ServerConnector.ServerConnector), typeof(DatabaseObjectFieldsTreeViewControlSelectionBox));
        public IServerConnector Connector
        {
            // The property is registered with the concrete ServerConnector type, so the getter
            // casts to it before returning the interface.
            get { return (Velrinex.Client.Common.ServerConnector.ServerConnector)GetValue(ConnectorProperty); }
            set 
            { 
                SetValue(ConnectorProperty, value);
            }
        }

        public static readonly DependencyProperty SelectedDatabaseObjectProperty =
                DependencyProperty.Register("SelectedDatabaseObject", typeof(DatabaseObjectModel), typeof(DatabaseObjectFieldsTreeViewControlSelectionBox), new PropertyMetadata(new PropertyChangedCallback(OnSelectedDatabaseObject)));
        public DatabaseObjectModel SelectedDatabaseObject
        {
            get { return (DatabaseObjectModel)GetValue(SelectedDatabaseObjectProperty); }
            set 
            { 
                SetValue(SelectedDatabaseObjectProperty, value);
            }
        }
        public DatabaseObjectFieldsTreeViewControlSelectionBox()
        {
            // DataContext is set to the control itself so that bindings inside MainGrid resolve
            // against these dependency properties.
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnLoaded);
            this.MainGrid.DataContext = this;

        }
        private static void OnSelectedFieldTextChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            ((DatabaseObjectFieldsTreeViewControlSelectionBox)d).OnSelectedFieldTextChanged();
        }

        private void OnSelectedFieldTextChanged()
        { 
            // A value that already matches the text box does nothing, so OnSelectField, which
            // copies the text box text in, does not re-filter and reopen the popup.
            if (this.FiltertextBox != null && this.SelectedFieldText == this.FiltertextBox.Text)
            {
                return;
            }
            // The popup does not exist until Connector and SelectedDatabaseObject are both set, so
            // a filter can only be applied after that.
            DatabaseObjectFieldsTreeViewControl control = this.MyPopupGrid?.FilterGrid as DatabaseObjectFieldsTreeViewControl;
            if (control == null)
            {
                return;
            }
            control.FilterText = this.SelectedFieldText;
            this.MyPopupGrid.IsPopupOpen = true;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Connector or SelectedDatabaseObject may already have been set before load, in which
            // case the popup exists and is not built again.
            if (this.MyPopupGrid==null)
            {
                this.AddPopup();
            }
            PopupGrid popup = this.MyPopupGrid;
            // The popup can still be null here if either required property was unset at load, so
            // nothing is wired.
            if (popup != null)
            {
                popup.CloseOnPopupClick = this.FiltertextBox;
            }
        }

        private void AddPopup()
        {
            // Without both values the tree would have no connector to query and no object name, so
            // no popup is created.
            if (this.Connector != null && this.SelectedDatabaseObject != null)
            {
                DatabaseObjectFieldsTreeViewControl filterGrid = new DatabaseObjectFieldsTreeViewControl();
                filterGrid.Connector = this.Connector;
                filterGrid.ShowDatabase = false;
                filterGrid.Folderimage = true;
                filterGrid.SelectedDatabaseObjectName = this.SelectedDatabaseObject.Name;

                filterGrid.SelectField += new DatabaseObjectFieldsTreeViewControl.SelectFieldEventHandler(OnSelectField);
                this.MyPopupGrid = new PopupGrid(filterGrid);
                this.MyPopupGrid.GotFocus += new RoutedEventHandler(PreviewTextGotFocus);
                // Both the popup and the text box route their focus changes to the same handler,
                // which decides whether the popup stays open.
                this.FiltertextBox.GotFocus += new RoutedEventHandler(PreviewTextGotFocus);
            }
        }
        /// <summary>
        /// The popup is closed only when keyboard focus has moved to an element other than the
        /// popup, its tree, any TreeView or TreeViewItem, or the text box.
        /// </summary>
        private void PreviewTextGotFocus(object sender, RoutedEventArgs e)
        {
            object focusedElement = Keyboard.FocusedElement;
            // MyPopupGrid is non-null here because this handler is only attached after the popup
            // has been created.
            if (focusedElement == this.MyPopupGrid|| this.MyPopupGrid.FilterGrid==focusedElement)
            { 
                return;
            }
            TreeViewItem item = focusedElement as TreeViewItem;
            if (item != null)
            { 
                return;
            }
            TreeView view = focusedElement as TreeView;
            if (view != null)
            {
                return;
            }
            if (focusedElement == this.FiltertextBox)
            { 
                return;
            }

            this.MyPopupGrid.IsPopupOpen = false;

        }
        private void OnSelectField(object sender, SelectFieldEventArgs e)
        {
            TileFieldViewModel args = new TileFieldViewModel();
            args.Connector = this.Connector;
            args.BaseDatabaseObjectModel = this.SelectedDatabaseObject;
            // The picked field from the event is wrapped together with the control's connector and
            // the selected database object into the view model exposed as SelectedField.
            args.TileFieldModel = new TileFieldModel(e.Field, 0);
            this.SelectedField = args;

            this.SelectedFieldText = this.FiltertextBox.Text;
            this.MyPopupGrid.IsPopupOpen = false;

        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, and invoking it directly would throw.
            if (this.PropertyChanged == null)
                return;

            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Each change of the database object runs AddPopup again, creating a new tree and popup
        /// for the new object once a connector is present.
        /// </summary>
        private static void OnSelectedDatabaseObject(object d, DependencyPropertyChangedEventArgs e)
        {
            ((DatabaseObjectFieldsTreeViewControlSelectionBox)d).AddPopup();
        }

    }
}
