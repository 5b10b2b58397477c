/*
 * Registers the control's dependency properties and builds its visual tree in code rather than
 * from markup. InitializeComponent places a filter text box beside a row of buttons, and adds a
 * popup that repeats the open and selection buttons. Both sets of buttons feed the same handlers.
 * A nested event-args class carries two flags for opening a record.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexSelectionbox : UserControl, IDisposable
    {
        #region Dependency Properties
        /// <summary>
        /// Runs once before the type is first used, so every property field is assigned before any
        /// instance reads or binds to it.
        /// </summary>
        static VelrinexSelectionbox()
        {
            ConnectorDataTableProperty =
                DependencyProperty.Register("ConnectorDataTable", typeof(ServerConnectorDataTable), typeof(VelrinexSelectionbox),
                    new PropertyMetadata(null));
            // nameof yields only the interface's short name, so that is the name this property is
            // registered under.
            ConnectorProperty =
                DependencyProperty.Register(nameof(Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector), typeof(Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector), typeof(VelrinexSelectionbox),
                    new PropertyMetadata(null));
            DesktopProperty =
                DependencyProperty.Register("Desktop", typeof(IParent), typeof(VelrinexSelectionbox),
                    new PropertyMetadata(null));

            FieldProperty =
                DependencyProperty.Register("Field", typeof(cField), typeof(VelrinexSelectionbox),
                    new PropertyMetadata(null));

            ListFilterProperty =
                DependencyProperty.Register("ListFilter", typeof(cFilter), typeof(VelrinexSelectionbox),
                    new PropertyMetadata(null));

            // Registered without metadata, so the default value is int's default, 0.
            MaxLengthProperty =
                DependencyProperty.Register("MaxLengthProperty", typeof(int), typeof(VelrinexSelectionbox));

            ValueChangedCommandProperty =
                DependencyProperty.Register("ValueChangedCommand", typeof(RelayCommand), typeof(VelrinexSelectionbox),
                    new PropertyMetadata(null));

            // Every change to ValueGuid, including one coming from a binding, is passed on to
            // ChangeValueGuid, which applies a new string value.
            ValueGuidProperty =
            DependencyProperty.Register("ValueGuid", typeof(string),
                typeof(VelrinexSelectionbox),
                new PropertyMetadata(
                    new PropertyChangedCallback((s, e) => {
                            ((VelrinexSelectionbox)s).ChangeValueGuid(e);
                        }
                    )));
        }
        #endregion

        #region Layout
        /// <summary>
        /// Set once InitializeComponent has built the control's visual tree.
        /// </summary>
        private bool contentLoaded;

        /// <summary>
        /// The guard turns repeated calls into no-ops. The filter grid's first column takes the
        /// remaining width and the second sizes itself to the buttons. Popup and inline buttons
        /// share handlers, so a click on either runs the same action.
        /// </summary>
        public void InitializeComponent()
        {
            if (contentLoaded)
                return;
            contentLoaded = true;

            MainGrid = new Grid();
            FilterGrid = new Grid();
            ColButton = new ColumnDefinition { Width = GridLength.Auto };
            FilterGrid.ColumnDefinitions.Add(new ColumnDefinition());
            FilterGrid.ColumnDefinitions.Add(ColButton);

            FiltertextBox = new TextBox();
            FiltertextBox.PreviewMouseUp += OnMouseUp;
            FiltertextBox.GotKeyboardFocus += OnFocusChanged;
            FiltertextBox.PreviewMouseDown += OnMouseDown;
            Grid.SetColumn(FiltertextBox, 0);
            FilterGrid.Children.Add(FiltertextBox);

            var buttonPanel = new StackPanel { Orientation = Orientation.Horizontal };
            Grid.SetColumn(buttonPanel, 1);

            PathButton = new System.Windows.Shapes.Path();
            FilterButtonNew = new Viewbox { Child = PathButton };
            buttonPanel.Children.Add(FilterButtonNew);

            ButtonImage = new Image();
            FilterButton = new Button { Content = ButtonImage };
            buttonPanel.Children.Add(FilterButton);

            var openInNewTabButton = new Button();
            openInNewTabButton.Click += RaiseOpenRecordInDetailViewWithFlag;
            buttonPanel.Children.Add(openInNewTabButton);

            var openButton = new Button();
            openButton.Click += RaiseOpenRecordInDetailViewWithoutFlag;
            buttonPanel.Children.Add(openButton);

            var selectionButton = new Button();
            selectionButton.Click += OnSelectionButtonClick;
            buttonPanel.Children.Add(selectionButton);

            FilterGrid.Children.Add(buttonPanel);
            MainGrid.Children.Add(FilterGrid);

            var popupPanel = new StackPanel();

            var popupOpenInNewTabButton = new Button();
            popupOpenInNewTabButton.Click += RaiseOpenRecordInDetailViewWithFlag;
            popupPanel.Children.Add(popupOpenInNewTabButton);

            var popupOpenButton = new Button();
            popupOpenButton.Click += RaiseOpenRecordInDetailViewWithoutFlag;
            popupPanel.Children.Add(popupOpenButton);

            var popupSelectionButton = new Button();
            popupSelectionButton.Click += OnSelectionButtonClick;
            popupPanel.Children.Add(popupSelectionButton);

            RegularPopup = new NonTopmostPopup { Child = popupPanel };
            MainGrid.Children.Add(RegularPopup);

            Content = MainGrid;
        }
        #endregion

        #region Events
        /// <summary>
        /// Invokes openedHandler directly only when one is attached, and does nothing otherwise.
        /// </summary>
        public void ForceInvokeSendToBottom()
        {
            if (openedHandler != null)
                openedHandler(this, EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// The parameterless constructor leaves both flags false.
        /// </summary>
        public class OpenRecordInDetailViewEventArgs : EventArgs
        {
            public OpenRecordInDetailViewEventArgs()
            {
            }

            /// <summary>
            /// The box's open buttons pass whether Alt alone is held (open in a new tab) and
            /// whether a new record is asked for.
            /// </summary>
            public OpenRecordInDetailViewEventArgs(bool openInNewTab, bool openNewRecord)
            {
                OpenInNewTab = openInNewTab;
                OpenNewRecord = openNewRecord;
            }

            public bool OpenInNewTab { get; set; } = false;
            public bool OpenNewRecord { get; set; } = false;
        }
    }
}
