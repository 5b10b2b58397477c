/*
 * Hosts a Lua script's user interface element as a WPF form that is shown either inside a desktop
 * page's Lua container or in a modal dialog window of its own. The engine is held in one
 * dependency property, and typed accessors read it as a general, basic or desktop engine; showing
 * or closing inside a page requires a desktop engine. Show opens the desktop page and container on
 * first use and pushes the form onto it, while Close raises the registered Close callbacks and
 * then removes the form through the container or the engine. Script functions are attached by
 * event name with AddEvent and receive the form as their only argument.
 */
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.LuaContainer;
using Velrinex.Client.Windows.Helpers;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Lua.Controls
{
    public partial class LuaForm : UserControl, IForm, IClosableControl
    {
        private bool _noScroll;
        private RoutedEventHandler _closed;
        private RoutedEventHandler _clicked;
        private RoutedEventHandler _contentPresenterLoaded;
        private Window _modalWindow;
        /// <summary>
        /// Hides the inherited Content with a separately registered property, so assigning Content
        /// stores the Lua element here instead of replacing the control's own XAML content.
        /// </summary>
        public static readonly new DependencyProperty ContentProperty = DependencyProperty.Register(nameof(Content), typeof(IUserInterfaceElement), typeof(LuaForm));
        public static readonly DependencyProperty EngineProperty = DependencyProperty.Register(nameof(Engine),
            typeof(Velrinex.Client.Windows.Controls.Lua.LuaEngine), typeof(LuaForm));
        /// <summary>
        /// Keeps the LuaColor as given, because the WPF Background only holds its converted form.
        /// </summary>
        private LuaColor _backColor;

        public Velrinex.Client.Windows.Controls.Lua.LuaEngine Engine
        {
            get => (Velrinex.Client.Windows.Controls.Lua.LuaEngine)GetValue(EngineProperty);
            set => SetValue(EngineProperty, value);
        }
        /// <summary>
        /// Shares the engine slot with Engine and DesktopEngine; reading through "as" gives null
        /// when the stored engine is of another type.
        /// </summary>
        public BasicLuaEngine BasicEngine
        {
            get => GetValue(EngineProperty) as BasicLuaEngine;
            set => SetValue(EngineProperty, value);
        }
        public DesktopLuaEngine DesktopEngine
        {
            get => GetValue(EngineProperty) as DesktopLuaEngine;
            set => SetValue(EngineProperty, value);
        }
        public LuaColor BackgroundColor
        {
            get => _backColor;
            set
            {
                Background = LuaColor.ToColor(value);
                _backColor = value;
            }
        }
        public string Caption
        {
            get
            {
                var engine = Engine;
                if (engine == null)
                    return null;
                return engine.DesktopHeader;
            }
            set
            {
                // Setting has no effect beyond logging the error; the caption always comes from
                // the engine's DesktopHeader.
                this.LogError("Implementation Error: It is not possible to set the caption of a LuaForm", new ForStackTraceException());
            }
        }
        public bool NoScroll
        {
            get => _noScroll;
            set
            {
                _noScroll = value;
                // Both bars switch together: Disabled when true, Auto when false.
                ScrollViewer.HorizontalScrollBarVisibility = value
                    ? ScrollBarVisibility.Disabled
                    : ScrollBarVisibility.Auto;
                ScrollViewer.VerticalScrollBarVisibility = value
                    ? ScrollBarVisibility.Disabled
                    : ScrollBarVisibility.Auto;
            }
        }
        public bool IsVerticalScrollViewVisible => ScrollViewer.Visibility == Visibility.Visible;
        public Velrinex.Client.Common.Lua.UserInterface.IUserInterfaceElement Content
        {
            get => (Velrinex.Client.Common.Lua.UserInterface.IUserInterfaceElement)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }
        public LuaForm()
        {
            InitializeComponent();
            Focusable = true;
            // Lets bindings inside the root grid resolve against this form's properties.
            GridRootForm.DataContext = this;
        }
        public LuaForm(Velrinex.Client.Common.Lua.ILuaEngine engine)
        {
            InitializeComponent();
            Focusable = true;
            GridRootForm.DataContext = this;
            // An engine that is not a Windows LuaEngine leaves Engine null, and Show then only
            // logs an error.
            Engine = engine as Velrinex.Client.Windows.Controls.Lua.LuaEngine;
        }
        /// <summary>
        /// The handler's CreateForm builds the form around the script's root element; noScroll is
        /// taken over as it is given.
        /// </summary>
        public LuaForm(Velrinex.Client.Common.Lua.ILuaEngine engine, IUserInterfaceElement content, bool noScroll)
            : this(engine)
        {
            Content = content;
            NoScroll = noScroll;
        }
        /// <summary>
        /// Raises the Close callbacks only; unlike the public Close it neither closes a window nor
        /// removes the form from a container.
        /// </summary>
        void IClosableControl.Close() => _closed?.Invoke(this, new RoutedEventArgs());
        private void OnContentPresenterLoaded(object sender, RoutedEventArgs e) => _contentPresenterLoaded?.Invoke(this, new RoutedEventArgs());
        public void Close()
        {
            // A form shown with ShowModal closes its own dialog window, whatever the engine.
            if (_modalWindow != null)
            {
                // Callbacks run before the window closes; the window's Closed handler then clears
                // _modalWindow.
                _closed?.Invoke(this, new RoutedEventArgs());
                _modalWindow.Close();
                return;
            }
            if (DesktopEngine == null)
            {
                // Without a desktop engine nothing is closed and no Close callback runs.
                DesktopLuaEngine.LogWrongEngine(this, Engine);
                return;
            }
            _closed?.Invoke(this, new RoutedEventArgs());
            var container = DesktopEngine.RootLuaObject.MainContent as LuaContainer;
            if (container == null)
                return;
            if (container.IsCloseable) //LuaForms can be closed through user actions (x button of the window, ...)
            {
                container.Close();
                return;
            }
            // A non-closeable container is removed by disposing the engine first and then blocking
            // on CloseElement until it finishes.
            DesktopEngine.Dispose();
            DesktopEngine.RootLuaObject.CloseElement(container, false, true).Wait();
        }
        public void Show(bool noLoadingIndicator = false, string caption = null)
        {
            if (Engine == null)
            {
                this.LogError("Implementation Error: A LuaForm cannot be shown without an engine", new ForStackTraceException());
                return;
            }
            if (DesktopEngine == null)
            {
                DesktopLuaEngine.LogWrongEngine(this, Engine);
                return;
            }
            // The engine's form: the elements sized in percent follow its size.
            DesktopEngine.Form = this;
            if (DesktopEngine.RootLuaObject == null)
            {
                var engine = DesktopEngine;
                var desktop = DesktopEngine.Desktop;
                // An empty caption counts as none: Show(caption: "") uses DesktopHeader as the
                // page title.
                var title = string.IsNullOrEmpty(caption) ? DesktopEngine.DesktopHeader : caption;
                // Waits on the UI thread for the page and then the container, so the form is
                // pushed before Show returns.
                engine.RootLuaObject = desktop.OpenDesktopPageAsync(title, null).ResultOnUi();
                DesktopEngine.RootLuaObject.LoadContainerAsync().ResultOnUi().Push(this);
                return;
            }
            var container = DesktopEngine.RootLuaObject.MainContent as LuaContainer;
            if (container == null)
                return;
            // A form already in the container is only scrolled into view, never pushed twice.
            if (container.Exists(this))
                BringIntoView();
            else
                container.Push(this);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // An Escape already handled by a child element does not close the form.
            if (e.Handled)
                return;

            if (e.Key == Key.Escape)
            {
                Close();
                e.Handled = true;
            }
        }
        public void AddEvent(string eventName, string luaFunctionName)
        {
            // Names are trimmed but matched case-sensitively; an unmatched name is ignored. Each
            // call adds another handler, so registering the same event twice calls the Lua
            // function twice.
            string e = eventName.Trim();
            if(e == "Close")
            {
                _closed += (sender, args) => { Engine.Call(luaFunctionName, new object[] { this }); };
            }
            else if(e == "VisibilityChanged")
            {
                _clicked += (sender, args) => { Engine.Call(luaFunctionName, new object[] { this }); };
            }
            else if(e == "UnknownEvent")
            {
                _clicked += (sender, args) => { Engine.Call(luaFunctionName, new object[] { this }); };
            }
            else if(e == "Show")
            {
                // Runs when OnContentPresenterLoaded fires.
                _contentPresenterLoaded += (sender, args) => { Engine.Call(luaFunctionName, new object[] { this }); };
            }
        }

        /// <summary>
        /// Puts the element in the form as its content (the grid select's layout).
        /// </summary>
        public void Add(IUserInterfaceElement element)
        {
            Content = element;
        }

        /// <summary>
        /// Shows the form in a dialog window of its own and returns when that window is closed (by
        /// the user or by Close).
        /// </summary>
        public void ShowModal()
        {
            // Fixed at 800 by 600 and centered; with no engine the title is empty.
            _modalWindow = new Window
            {
                Content = this,
                Title = Caption ?? string.Empty,
                Width = 800,
                Height = 600,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };
            _modalWindow.Closed += (sender, args) =>
            {
                (sender as Window).Content = null;
                _modalWindow = null;
            };
            // Blocks until the window closes, whether by the user or by Close.
            _modalWindow.ShowDialog();
        }
    }
}
