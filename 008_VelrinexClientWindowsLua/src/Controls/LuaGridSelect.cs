/*
 * A modal record picker that Lua scripts drive: a grid of records with OK and Cancel buttons,
 * placed together in a form. The constructor creates the controls and lays them out, and Show
 * opens the form modally. Clicking OK or Cancel raises Selected or Canceled, which Lua functions
 * join through AddEvent, and then refreshes the desktop's main Lua container. Most properties pass
 * straight through to the inner grid, its view model or the buttons.
 */
namespace Velrinex.Client.Windows.Lua.Controls
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Threading;
    using Velrinex.Client.Common.Lua;
    using Velrinex.Client.Common.Lua.UserInterface;
    using Velrinex.Client.Common.DataLayer.ServerClasses;
    using Velrinex.Client.Common.Localization;
    using Velrinex.Client.Windows.Controls.LuaContainer;
    using Velrinex.Client.Windows.ControlsV2.Grid.ViewModel;

    public class LuaGridSelect : UserInterfaceElement, IGridSelect, IUserInterfaceElement
    {
        private readonly LuaGrid grid;
        private readonly LuaButton okButton;
        private readonly LuaButton cancelButton;
        private readonly LuaForm form;

        /// <summary>
        /// Builds the picker's grid, its two buttons and the form that shows them.
        /// </summary>
        public LuaGridSelect(ILuaEngine engine) : base(engine)
        {
            this.grid = new LuaGrid(engine);
            this.okButton = new LuaButton(engine);
            this.cancelButton = new LuaButton(engine);
            this.form = new LuaForm(engine);
            // The layout wires the four fields just assigned, so it must run after them; the
            // default button titles it sets replace any earlier value.
            this.BuildLayout();
        }

        /// <summary>
        /// Hands the grid the data access it reads its records through.
        /// </summary>
        public void InitializeHandler(IServerConnector handler)
        {
            this.Connector = handler;
        }

        public DbGridListViewModel DbGridListViewModel
        {
            get { return this.grid.DbGridListViewModel; }
            set { this.grid.DbGridListViewModel = value; }
        }

        public IServerConnector Connector
        {
            get { return this.grid.Connector; }
            set { this.grid.Connector = value; }
        }

        public string CancelButtonTitle
        {
            get { return this.cancelButton.Text; }
            set { this.cancelButton.Text = value; }
        }

        public void Close()
        {
            this.form.Close();
        }

        public int MaxRecords
        {
            // Reads and writes whichever view model the grid holds now, so assigning a new
            // DbGridListViewModel later drops a value set here.
            get { return this.DbGridListViewModel.MaxRecords; }
            set { this.DbGridListViewModel.MaxRecords = value; }
        }

        public string OkButtonTitle
        {
            get { return this.okButton.Text; }
            set { this.okButton.Text = value; }
        }

        public void Show()
        {
            this.form.ShowModal();
        }

        public override void AddEvent(string eventName, string luaFunctionName)
        {
            // Lower-casing makes the match case-insensitive, so "Selected" and "SELECTED" both
            // work. Only "selected" and "cancelled" are accepted, and any other name throws. Each
            // call adds one more handler, so registering the same function twice calls it twice.
            var temp = eventName.ToLower();

            if ("selected" == temp)
            {
                // The selection is read when the event fires, not when the handler is registered,
                // so the Lua function gets the grid's SelectedItems and SelectedItem at click
                // time.
                Selected += (sender, args) =>
                                LuaEvent.Invoke(this, luaFunctionName, sender, this.grid.SelectedItems, this.grid.SelectedItem);
            }
            else
            {
                if ("cancelled" == temp)
                {
                    Canceled += (sender, args) =>
                                    LuaEvent.Invoke(this, luaFunctionName, sender);
                }

                else
                {
                    throw new Exception($"LuaGridSelect can not handle {eventName}\nAvailable: Selected, Cancel");
                }
            }
        }

        public override void Focus()
        {
            // Queuing at ContextIdle runs the focus only after the dispatcher has finished
            // higher-priority work such as layout and rendering, rather than focusing straight
            // away.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(this.FocusGrid));
        }

        public bool IsEnabled { get { return this.grid.IsEnabled; } set { this.grid.IsEnabled = value; } }
        public event RoutedEventHandler Selected;
        public event RoutedEventHandler Canceled;

        /// <summary>
        /// Subscribers run first, so anything a Lua handler changes is visible to the refresh that
        /// follows. The refresh is skipped when the root's main content is missing, is not a
        /// LuaContainer, or is disabled.
        /// </summary>
        protected virtual void OnCanceled(RoutedEventArgs e)
        {
            var handler = this.Canceled;
            if (handler != null)
            {
                handler(this, e);
            }

            var lc = this.DesktopEngine?.RootLuaObject?.MainContent as LuaContainer;
            if (lc == null)
            {
                return;
            }

            if (lc.IsEnabled)
            {
                lc.Refresh();
            }
        }

        /// <summary>
        /// Follows the same order as OnCanceled: subscribers first, then a refresh of an enabled
        /// main container.
        /// </summary>
        protected virtual void OnSelected(RoutedEventArgs e)
        {
            var handler = this.Selected;
            if (handler != null)
            {
                handler(this, e);
            }

            var lc = this.DesktopEngine?.RootLuaObject?.MainContent as LuaContainer;
            if (lc == null)
            {
                return;
            }

            if (lc.IsEnabled)
            {
                lc.Refresh();
            }
        }

        private void BuildLayout()
        {
            // The button row is added before the grid, so the buttons sit above it in the vertical
            // stack.
            var sl = new LuaStackLayout(this.Engine)
                         {
                             HorizontalAlignment = HorizontalAlignment.Stretch,
                             VerticalAlignment = VerticalAlignment.Stretch,
                             StackOrientation = LuaStackOrientation.Vertical,
                         };
            var buttonRow = new LuaStackLayout(this.Engine)
                          {
                              HorizontalAlignment = HorizontalAlignment.Center,
                              VerticalAlignment = VerticalAlignment.Top,
                              StackOrientation = LuaStackOrientation.Horizontal,
                          };
            sl.Add(buttonRow);
            this.grid.HorizontalAlignment = HorizontalAlignment.Stretch;
            this.grid.VerticalAlignment = VerticalAlignment.Stretch;

            sl.Add(this.grid);

            buttonRow.Add(this.okButton);
            this.okButton.Text = Velrinex.Client.Windows.Basics.Strings.Ok;
            this.okButton.Click += this.OkButtonClick;

            buttonRow.Add(this.cancelButton);
            this.cancelButton.Text = Velrinex.Client.Windows.Basics.Strings.Cancel;
            this.cancelButton.Click += this.CancelButtonClick;

            this.form.Add(sl);
        }

        /// <summary>
        /// Border settings made on the picker are copied onto the inner grid. The null checks cover
        /// notifications raised before the constructor has assigned the grid.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (propertyName == "BorderBrush")
            {
                if (this.grid != null)
                {
                    this.grid.BorderBrush = this.BorderBrush;
                }
            }
            else if (propertyName == "BorderThickness")
            {
                if (this.grid != null)
                {
                    this.grid.BorderThickness = this.BorderThickness;
                }
            }

            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Maps the interface's Tag onto this element's own Tag.
        /// </summary>
        object IUserInterfaceElement.Tag
        {
            get => this.Tag;
            set => this.Tag = value;
        }

        private void FocusGrid()
        {
            this.grid.Focus(); 
        }

        /// <summary>
        /// Raises Selected even when nothing is selected; in that case handlers get whatever the
        /// grid reports for an empty selection.
        /// </summary>
        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            this.OnSelected(e);
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            this.OnCanceled(e);
        }
    }
}
