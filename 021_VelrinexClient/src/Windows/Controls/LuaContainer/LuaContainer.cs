using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.HistoryManager;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls.LuaContainer
{
    /// <summary> Interaction logic for LuaContainer.xaml </summary>
    public partial class LuaContainer : UserControl, IPluginObject, IDesktopUserControlV2, ISelfHistoryManagedControl
    {
        private readonly HistoryManager<object> mHistoryManager = new(20);

        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(LuaContainer), new FrameworkPropertyMetadata((s, e) =>
        {
            if (s is not LuaContainer owner)
                return;

            owner.OnContentChanged(e.OldValue, e.NewValue);
        }));

        /// <summary> Gets or sets the content shown in the container. </summary>
        /// <value> The content. </value>
        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        private IServerConnector mConnector;

        private IEvents mEvents;

        private bool mDefault;

        private VelrinexDesktop mDesktop;

        /// <summary> Initializes a new instance of the <see cref="LuaContainer"/> class. </summary>
        public LuaContainer()
        {
            InitializeComponent();

            GridRoot.DataContext = this;
        }

        private void OnContentChanged(object oldValue, object newValue)
        {
            // Setting the same form again does not show it a second time.
            if (oldValue != null && oldValue.Equals(newValue))
                return;
            // Content that is not an IForm is stored, but nothing is shown for it.
            if (newValue is not IForm childForm)
                return;
            childForm.Show(false, null);
        }

        public void Activate()
        {
            if (Content is not IForm childForm)
                return;
            childForm.Show(false, null);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Invoke runs the handler synchronously, so Handled is settled before the key event
            // returns to its caller.
            Application.Current.Dispatcher.Invoke(new Action(delegate ()
            {
                base.OnKeyDown(e);

                // A key already handled by the base class or a child is left alone.
                if (e.Handled)
                    return;

                FrameworkElement control = Keyboard.FocusedElement as FrameworkElement;
                if (control == null)
                    return;

                // Keys only steer focus while the focused element sits inside a grid named
                // NavigationGrid. Elsewhere, default handling applies.
                if (!IsInsideNavigationGrid(control))
                    return;

                // Multi-line fields keep Enter, Up and Down for their own line editing. Tab still
                // moves on from them.
                if ((e.Key == Key.Enter || e.Key == Key.Up || e.Key == Key.Down) && IsInsideMultiLine(control))
                    return;

                // Shift+Tab is checked before the plain Tab branch. Setting Handled here keeps the
                // branch below from also moving focus forward.
                if ((Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) && e.Key == Key.Tab)
                {
                    control.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    e.Handled = true;
                }

                if (!e.Handled)
                {
                    Key key = e.Key;
                    if (key == Key.Tab || key == Key.Enter || key == Key.Down)
                    {
                        var request = new TraversalRequest(FocusNavigationDirection.Next);
                        control.MoveFocus(request);

                        if (e.Key == Key.Enter)
                        {
                            // Skip buttons when moving on with Enter
                            int watchdog = 100;
                            // Enter only skips buttons. The watchdog caps the skipping at 100
                            // moves, so the loop still ends if every focusable element left is a
                            // button.
                            while ((Keyboard.FocusedElement is IButton || Keyboard.FocusedElement is Button) && watchdog > 0)
                            {
                                request = new TraversalRequest(FocusNavigationDirection.Next);
                                control = Keyboard.FocusedElement as FrameworkElement;
                                if (control != null)
                                    control.MoveFocus(request);
                                watchdog--;
                            }
                        }

                        e.Handled = true;
                    }
                    else if (key == Key.Up)
                    {
                        control.MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
                        e.Handled = true;
                    }
                }

                // Traversal can carry focus out of the navigation grid. In that case focus goes
                // back to the last element the moves started from.
                if (!IsInsideNavigationGrid((FrameworkElement)Keyboard.FocusedElement))
                    control.Focus();
            }));
        }

        public bool Exists(object form)
        {
            // The current content counts as existing even when the history does not hold it.
            if (!mHistoryManager.Exists(form))
                return object.Equals(Content, form);

            return true;
        }

        public void Push(object content)
        {
            // The outgoing content is hidden, not removed. GoBack can then make it visible again.
            if (Content is UIElement element)
                element.Visibility = Visibility.Collapsed;
            Content = content;
            // The new content is recorded only after it has been assigned, so the history holds
            // what is now current.
            mHistoryManager.Push(Content);
        }

        public bool CanGoBack() => mHistoryManager.CanGoBack();

        public bool CanGoForward() => mHistoryManager.CanGoForward();

        public void GoBack()
        {
            Content = mHistoryManager.GoBack();
            if (Content is not UIElement element)
                return;
            // This undoes the collapse applied when a newer form was pushed on top.
            element.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Unlike GoBack, this does not change the visibility of the restored content.
        /// </summary>
        public void GoForward() => Content = mHistoryManager.GoForward();

        /// <summary>
        /// Gets or sets the server connector.
        /// </summary>
        /// <value>
        /// The server connector.
        /// </value>
        public IServerConnector Connector { get => mConnector; set => mConnector = value; }

        /// <summary>
        /// Gets or sets the events.
        /// </summary>
        /// <value>
        /// The events.
        /// </value>
        public IEvents Events { get => mEvents; set => mEvents = value; }

        /// <summary>
        /// Gets or sets a value indicating whether this control is default.
        /// </summary>
        /// <value>
        ///   <c>true</c> if default; otherwise, <c>false</c>.
        /// </value>
        public bool Default { get => mDefault; set => mDefault = value; }

        /// <summary>
        /// Initializes the specified connector.
        /// </summary>
        /// <param name="connector">The connector.</param>
        public void Init(IServerConnector connector)
        {
            Connector = connector;
        }

        public System.Threading.Tasks.Task DoEvent(IEvent @event)
        {
            throw new NotSupportedException();
        }

        public VelrinexDesktop Desktop { get => mDesktop; set => mDesktop = value; }

        public void Focus()
        {
        }

        public bool IsCloseable => true;

        private bool IsInsideMultiLine(DependencyObject element)
        {
            // This walks up the visual tree one parent at a time. Reaching the root, where the
            // parent is null, ends the search with false.
            DependencyObject co = VisualTreeHelper.GetParent(element);
            if (co is IMultiLine)
                return true;

            if (co is null)
                return false;

            return IsInsideMultiLine(co);
        }

        private bool IsInsideNavigationGrid(DependencyObject element)
        {
            DependencyObject co = VisualTreeHelper.GetParent(element);
            // The name must match exactly and is case-sensitive.
            if (co is Grid grid && string.Equals(grid.Name, "NavigationGrid"))
                return true;
            if (co is null)
                return false;
            return IsInsideNavigationGrid(co);
        }

        private static LuaContainer sharedInstance;

        /// <summary>
        /// The one container the desktop's Lua monitor shows (VelrinexDesktop.ShowLuaContainer); it is
        /// built on first use and kept for the rest of the session.
        /// </summary>
        public static System.Threading.Tasks.Task<LuaContainer> SharedInstance()
        {
            sharedInstance ??= new LuaContainer();
            return System.Threading.Tasks.Task.FromResult(sharedInstance);
        }

        /// <summary>
        /// Binds the container to the desktop that hosts it and to that desktop's server connector.
        /// </summary>
        public void Initialize(VelrinexDesktop desktop)
        {
            Desktop = desktop;
            Init(desktop.Connector);
        }

        /// <summary>
        /// Closes the container on the desktop that hosts it (a form closed by the user or its
        /// script, LuaForm.Close).
        /// </summary>
        public void Close()
        {
            _ = Desktop?.CloseElement(this);
        }

        /// <summary>
        /// Lays the shown form out again, so that what a script changed in its elements shows
        /// (the grid select after its Selected and Cancelled handlers).
        /// </summary>
        public void Refresh()
        {
            (Content as UIElement)?.InvalidateVisual();
            UpdateLayout();
        }
    }
}
