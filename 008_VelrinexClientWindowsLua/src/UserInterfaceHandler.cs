/*
 * Gives Lua scripts a desktop user interface: message boxes, yes/no questions, closing a script's
 * form, and factory methods that build Lua-bound controls. Alerts, confirmations, closing,
 * buttons, check boxes and forms go through a blocking Dispatcher.Invoke, so the script thread
 * waits until that work is done on the dispatcher's thread; the other factories construct their
 * controls on the calling thread. Each public virtual Create method hands off to a private Build
 * method, and every CreateGrid overload ends in one full grid builder, with null standing in for
 * arguments an overload does not take. The dispatcher comes from the running WPF Application at
 * construction and can be swapped through UIDispatcher.
 */
namespace Velrinex.Client.Windows.Lua {
    using Velrinex;
    using Velrinex.Client.Common.Exceptions;
    using Velrinex.Client.Common.Lua;
    using Velrinex.Client.Common.Lua.UserInterface;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Client.Windows.Controls.Lua;
    using Velrinex.Client.Windows.ControlsV2.Grid.ViewModel;
    using Velrinex.Client.Windows.Helpers;
    using Velrinex.Client.Windows.Lua.Controls;
    using Velrinex.Database;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    
    
    /// <summary>
    /// This class provides functions for the lua engine to interact with the user.
    /// </summary>
    public partial class UserInterfaceHandler : IUserInterface {
        
        private PrintDelegate printCallback;
        
        private static readonly object SyncLockPrimary = new object();
        
        private static readonly object SyncLockSecondary = new object();
        
        /// <summary>
        /// Dispatcher that every blocking UI call in this class goes through; it starts as
        /// Application.Current's dispatcher, so a handler can only be constructed while a WPF
        /// Application exists.
        /// </summary>
        private Dispatcher uiDispatcher;
        
        private Velrinex.Client.Windows.Controls.Lua.LuaEngine activeLuaEngine;
        
        /// <summary>
        /// The handler an engine gets as its User_Interface (the main window's UI handler creator
        /// sets its engine): it builds the script's controls on the application's UI thread,
        /// whatever thread the script runs on.
        /// </summary>
        public UserInterfaceHandler() {
            // Application.Current is null when no WPF Application is running, and reading
            // Dispatcher from it would then throw a NullReferenceException.
            this.uiDispatcher = Application.Current.Dispatcher;
        }
        
        /// <summary>
        /// A new dispatcher applies to every Invoke made after the assignment, including those in
        /// Alert, Confirm, Close and the Build methods.
        /// </summary>
        public Dispatcher UIDispatcher {
            get {
                return this.uiDispatcher;
            }
            set {
                this.uiDispatcher = value;
            }
        }
        
        /// <summary>
        /// This returns the process-wide current ServerConnector (the one created last) rather
        /// than a per-handler connection.
        /// </summary>
        public static Velrinex.Client.Common.ServerConnector.ServerConnector Connector {
            get {
                // The direct cast gives null when CurrentConnector is null, and throws
                // InvalidCastException if it holds some other connector type.
                return (Velrinex.Client.Common.ServerConnector.ServerConnector)Velrinex.Client.Common.ServerConnector.ServerConnector.CurrentConnector;
            }
        }
        
        public Velrinex.Client.Windows.Controls.Lua.LuaEngine LuaEngine {
            get {
                return this.activeLuaEngine;
            }
            set {
                this.activeLuaEngine = value;
            }
        }
        
        /// <summary>
        /// Invoke blocks the script's thread until the message box is dismissed, so the script does
        /// not continue until the user has answered; only the message text is shown.
        /// </summary>
        public void Alert(string title, string message) {
            this.UIDispatcher.Invoke((Action)(() => {
                VelrinexMessageBox.Show(message);
            }));
        }
        
        /// <summary>
        /// Blocks like the two-argument overload, showing the message with an OK button and no
        /// icon, and handing additionalMessage to the box as extra text.
        /// </summary>
        public void Alert(string title, string message, string additionalMessage) {
            this.UIDispatcher.Invoke((Action)(() => {
                VelrinexMessageBox.Show(message, MessageBoxButton.OK, MessageBoxImage.None, additionalMessage, true);
            }));
        }
        
        public void ShowInvalidImportError() {
            // The localized text is fetched on the calling thread before the dispatcher call, and
            // the lambda captures the finished string.
            string message = LocalizationManager.GetString(1230);
            this.UIDispatcher.Invoke((Action)(() => {
                VelrinexMessageBox.Show(message);
            }));
        }
        
        public void Close(ILuaEngine engine) {
            // Only a DesktopLuaEngine carries a Form; any other engine, or null, reports a
            // localized message through this handler's Error and nothing is closed.
            DesktopLuaEngine desktopEngine = (engine as DesktopLuaEngine);
            if ((desktopEngine == null)) {
                this.Error(string.Empty, LocalizationManager.GetString(1092));
                return;
            }
            // Close only acts when the engine's form sits directly inside a LuaContainer.
            // Otherwise it returns quietly without an error.
            Velrinex.Client.Windows.Controls.LuaContainer.LuaContainer? container = (desktopEngine.Form.Parent as Velrinex.Client.Windows.Controls.LuaContainer.LuaContainer);
            if ((container == null)) {
                return;
            }
            // The engine lets go of its form page on the calling thread before the UI work is
            // queued, not inside the dispatcher call: a later form opens a new page.
            desktopEngine.RootLuaObject = null;
            // Invoke blocks until the container is closed and detached from its parent.
            this.UIDispatcher.Invoke((Action)(() => {
                container.Close();
                // A detached container only needs Close. An attached one is unhooked from a
                // ContentControl by clearing Content, or else from a Panel.
                if ((container.Parent != null)) {
                    ContentControl? parentAsContentControl = (container.Parent as ContentControl);
                    if ((parentAsContentControl != null)) {
                        parentAsContentControl.Content = null;
                    }
                    else {
                        // Direct cast, so a parent that is neither a ContentControl nor a Panel
                        // throws InvalidCastException inside the dispatcher call, which Invoke
                        // passes back to the caller.
                        Panel p = ((Panel)(container.Parent));
                        p.Children.Remove(container);
                    }
                }
            }));
        }
        
        public bool Confirm(string title, string message, string posBtn = "Ja", string negBtn = "Nein") {
            // Written inside the blocking Invoke, so it holds the user's answer before the return
            // reads it; any result other than Yes leaves it false.
            bool answer = false;
            this.UIDispatcher.Invoke((Action)(() => {
                answer = VelrinexMessageBox.Show(message, DevExpress.Xpf.Core.DialogButtons.YesNo, null, null, posBtn, negBtn, null) == MessageBoxResult.Yes;
            }));
            return answer;
        }
        
        public void Confirm(ILuaEngine engine, string title, string message, string callbackFunction, string? posBtn = null, string negBtn = null) {
            // Null button texts are filled with localized strings here, so this overload never
            // falls back to the defaults of the synchronous Confirm.
            if ((posBtn == null)) {
                posBtn = LocalizationManager.GetString(498);
            }
            if ((negBtn == null)) {
                negBtn = LocalizationManager.GetString(393);
            }
            bool answer = this.Confirm(title, message, posBtn, negBtn);
            // The script function is called by name on the calling thread once the dialog has
            // closed, with the answer as its argument; for example, Confirm(engine, t, m,
            // "onAnswer") ends in onAnswer(true) when the user picks Yes.
            engine.Call(callbackFunction, answer);
        }
        
        /// <summary>
        /// Create methods are virtual so a subclass can supply other controls; the private Build
        /// methods hold the default construction.
        /// </summary>
        public virtual ISpinningWheelButton CreateSpinningWheelButton(ILuaEngine engine, string text, string callback) {
            return this.BuildSpinningWheelButton(engine, text, callback);
        }
        
        private ISpinningWheelButton BuildSpinningWheelButton(ILuaEngine engine, string text, string callback) {
            // Built on the calling thread rather than through the dispatcher; the Lua callback
            // name is passed to SetTask.
            LuaSpinningWheelButton button = new LuaSpinningWheelButton(engine);
            button.Text = text;
            button.SetTask(callback);
            return button;
        }
        
        public virtual IButton CreateButton(ILuaEngine engine, string text) {
            return this.BuildButton(engine, text);
        }
        
        private IButton BuildButton(ILuaEngine engine, string text) {
            LuaButton button = null;
            // button is assigned inside the blocking Invoke, so it is set when the method returns;
            // if the constructor throws, Invoke rethrows to the caller.
            this.UIDispatcher.Invoke(() => {
                button = new LuaButton(engine);
                button.Text = text;
            });
            return button;
        }
        
        public virtual ICheckBox CreateCheckBox(ILuaEngine engine) {
            return this.BuildCheckBox(engine);
        }
        
        private ICheckBox BuildCheckBox(ILuaEngine engine) {
            ICheckBox? ui = null;
            // Like the button, the check box is created on the dispatcher's thread, and ui is
            // filled before Invoke returns.
            this.UIDispatcher.Invoke(() => {
                Velrinex.Client.Windows.Lua.Controls.LuaCheckBox c = new Velrinex.Client.Windows.Lua.Controls.LuaCheckBox(engine);
                ui = c;
            });
            return ui;
        }
        
        public virtual IDatePicker CreateDatePicker(ILuaEngine engine) {
            return this.BuildDatePicker(engine);
        }
        
        private IDatePicker BuildDatePicker(ILuaEngine engine) {
            Velrinex.Client.Windows.Lua.Controls.LuaVelrinexDateTimePicker ui = new Velrinex.Client.Windows.Lua.Controls.LuaVelrinexDateTimePicker(engine);
            // Date and date-time pickers share one control class; ControlType alone tells them
            // apart, Date here and DateTime in the next builder.
            ui.ControlType = Velrinex.Types.eControlType.Date;
            return ui;
        }
        
        public virtual IDateTimePicker CreateDateTimePicker(ILuaEngine engine) {
            return this.BuildDateTimePicker(engine);
        }
        
        private IDateTimePicker BuildDateTimePicker(ILuaEngine engine) {
            Velrinex.Client.Windows.Lua.Controls.LuaVelrinexDateTimePicker ui = new Velrinex.Client.Windows.Lua.Controls.LuaVelrinexDateTimePicker(engine);
            ui.ControlType = Velrinex.Types.eControlType.DateTime;
            return ui;
        }
        
        public virtual IMapView CreateMapView(ILuaEngine engine) {
            return this.BuildMapView(engine);
        }
        
        private IMapView BuildMapView(ILuaEngine engine) {
            // Created on the calling thread, with no dispatcher call.
            return new Velrinex.Client.Windows.Lua.Controls.LuaMapView(engine);
        }
        
        public virtual IWebView CreateWebView(ILuaEngine engine) {
            return this.BuildWebView(engine);
        }
        
        private IWebView BuildWebView(ILuaEngine engine) {
            return new Velrinex.Client.Windows.Lua.Controls.LuaWebView(engine);
        }
        
        public virtual ICustomDrawControl CreateCustomDrawControl(ILuaEngine engine) {
            return this.BuildCustomDrawControl(engine);
        }
        
        private ICustomDrawControl? BuildCustomDrawControl(ILuaEngine engine) {
            return null;
        }
        
        public virtual IVideoPlayer CreateVideoPlayer(ILuaEngine engine) {
            return this.BuildVideoPlayer(engine);
        }
        
        private IVideoPlayer? BuildVideoPlayer(ILuaEngine engine) {
            return null;
        }
        
        public virtual IForm CreateForm(ILuaEngine engine, IUserInterfaceElement content, bool noScroll = false) {
            return this.BuildForm(engine, content, noScroll);
        }
        
        private IForm? BuildForm(ILuaEngine engine, IUserInterfaceElement content, bool noScroll = false) {
            IForm? canvas = null;
            // canvas is set inside the blocking Invoke, so the form is built on the dispatcher's
            // thread before it is returned; content and noScroll go to the LuaForm constructor
            // unchanged.
            this.UIDispatcher.Invoke((Action)(() => {
                LuaForm c = new LuaForm(engine, content, noScroll);
                canvas = c;
            }));
            return canvas;
        }
        
        public virtual IGrid CreateGrid(ILuaEngine engine, string databaseName, object filter) {
            return this.BuildGrid(engine, databaseName, filter);
        }
        
        private IGrid BuildGrid(ILuaEngine engine, string databaseName, object filter) {
            // The filter-only overload passes null for ordering, column widths and fields.
            return this.BuildGridWithAlignments(engine, databaseName, filter, null, null, null);
        }
        
        public virtual IGrid CreateGrid(ILuaEngine engine, string databaseName, object filter, object orderBy) {
            return this.BuildGridWithOrder(engine, databaseName, filter, orderBy);
        }
        
        private IGrid BuildGridWithOrder(ILuaEngine engine, string databaseName, object filter, object orderBy) {
            // Adds ordering only; widths and fields stay null.
            return this.BuildGridWithAlignments(engine, databaseName, filter, orderBy, null, null);
        }
        
        public virtual IGrid CreateGrid(ILuaEngine engine, string databaseName, object filter, object columnWidths, object fields) {
            return this.BuildGridWithColumns(engine, databaseName, filter, columnWidths, fields);
        }
        
        private IGrid BuildGridWithColumns(ILuaEngine engine, string databaseName, object filter, object columnWidths, object fields) {
            // Adds widths and fields, without ordering.
            return this.BuildGridWithAlignments(engine, databaseName, filter, null, columnWidths, fields);
        }
        
        public virtual IGrid CreateGrid(ILuaEngine engine, string databaseName, object filter, object orderBy, object columnWidths, object fields) {
            return this.BuildGridWithAlignments(engine, databaseName, filter, orderBy, columnWidths, fields);
        }
        
        private IGrid BuildGridWithAlignments(ILuaEngine engine, string databaseName, object filter, object orderBy, object columnWidths, object fields) {
            // Alignments null and textWrap false; every grid overload ends in BuildGridFull.
            return this.BuildGridFull(engine, databaseName, filter, orderBy, columnWidths, fields, null, false);
        }
        
        public virtual IGrid CreateGrid(ILuaEngine engine, string databaseName, object filter, object orderBy, object columnWidths, object fields, object horizontalAlignments, bool textWrap = false) {
            return this.BuildGridFull(engine, databaseName, filter, orderBy, columnWidths, fields, horizontalAlignments, textWrap);
        }
        
        private IGrid BuildGridFull(ILuaEngine engine, string databaseName, object filter, object orderBy, object columnWidths, object fields, object horizontalAlignments, bool textWrap = false) {
            // The as casts turn any non-table width or alignment argument into null instead of
            // throwing.
            NLua.LuaTable columnWidthsTable = (columnWidths as NLua.LuaTable);
            NLua.LuaTable horizontalAlignmentsTable = (horizontalAlignments as NLua.LuaTable);
            // Counter shared by the selector lambdas below; it is incremented before each read, so
            // lookups start at index 1 as Lua tables do, and it is reset before each ToDictionary
            // pass.
            int readIndex = 0;
            cFieldNames fields_ = null;
            System.Collections.Generic.Dictionary<string, double> fieldsAndColumnWidths = null;
            System.Collections.Generic.Dictionary<string, System.Windows.HorizontalAlignment> fieldsAndHorizontalAlignments = null;
            // Without a field list no dictionaries are built, so widths or alignments passed
            // without fields are dropped.
            if ((fields != null)) {
                fields_ = new cFieldNames();
                fields_.AddRange(LuaMethods.TableToStrings(new VelrinexLuaTable((fields as NLua.LuaTable))));
                readIndex = 0;
                // Each field maps to the width at its own position. Fields {"a","b","c"} with
                // widths {120, 80} give a=120, b=80, c=0, because a missing entry reads as null
                // and becomes 0. A duplicate field name makes ToDictionary throw
                // ArgumentException.
                fieldsAndColumnWidths = fields_.ToDictionary(x => x, x => {
                    readIndex++;
                    object value = (columnWidthsTable == null) ? null : columnWidthsTable[readIndex];
                    return (value == null) ? 0D : Convert.ToDouble(value);
                });
                if ((horizontalAlignments != null)) {
                    readIndex = 0;
                    // Alignment text is parsed against HorizontalAlignment names without regard to
                    // case, so "center" works; a missing or unparsable entry such as "middle"
                    // falls back to Left.
                    fieldsAndHorizontalAlignments = fields_.ToDictionary(x => x, x => {
                        readIndex++;
                        object value = (horizontalAlignmentsTable == null) ? null : horizontalAlignmentsTable[readIndex];
                        System.Windows.HorizontalAlignment alignment;
                        return ((value != null) && Enum.TryParse(value.ToString(), true, out alignment)) ? alignment : System.Windows.HorizontalAlignment.Left;
                    });
                }
            }
            // Create grid
            Velrinex.Client.Windows.Lua.Controls.LuaGrid grid = new Velrinex.Client.Windows.Lua.Controls.LuaGrid(engine, false);
            // The vertical scroll bar appears only when needed, and horizontal scrolling is turned
            // off.
            grid.TextWrap = textWrap;
            ScrollViewer.SetVerticalScrollBarVisibility(grid, ScrollBarVisibility.Auto);
            ScrollViewer.SetHorizontalScrollBarVisibility(grid, ScrollBarVisibility.Disabled);

            // A filter that is not a LuaTable leaves the list unfiltered.
            NLua.LuaTable filterTable = (filter as NLua.LuaTable);
            DbGridListViewModel hComm = new DbGridListViewModel();
            hComm.DatabaseObjectName = databaseName;
            // A filter table's entries are combined with AND by ProcessConjunctions; a null filter
            // leaves the list unfiltered.
            hComm.Filter = (filterTable == null) ? null : LuaMethods.ProcessConjunctions(Velrinex.Types.eFieldConjunction.AND, new VelrinexLuaTable(filterTable));
            hComm.FieldNames = fields_;
            hComm.ColumnsWidth = fieldsAndColumnWidths;
            // vComm and hComm refer to the same view model instance, so settings made through
            // either name end up on the one object.
            DbGridListViewModel vComm = hComm;
            // A null orderBy leaves OrderBy null; otherwise the table is converted by
            // ProcessOrderBy.
            vComm.OrderBy = (orderBy == null) ? null : LuaMethods.ProcessOrderBy(new VelrinexLuaTable((orderBy as NLua.LuaTable)));
            hComm.HorizontalAlignments = fieldsAndHorizontalAlignments;
            // The view model is handed to the grid only after all of its properties are set, so
            // the grid gets the whole configuration at once.
            grid.DbGridListViewModel = vComm;
            return grid;
        }

        /// <summary>
        /// Turns a value a script hands over into the text shown for it; the main window's UI
        /// handler creator sets it.
        /// </summary>
        public Func<object, string> ValueFromJson { get; set; }
    }
}
