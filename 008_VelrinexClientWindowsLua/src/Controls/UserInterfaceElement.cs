/*
 * A base class for controls that Lua scripts drive. It exposes script-facing properties (colours,
 * margins, visibility, enablement and size) as dependency properties or as wrappers that forward
 * to WPF layout values. Sizes can be fixed values or percentages of an enclosing desktop element.
 * Percentage sizes are recomputed whenever the engine's form changes size, using one SizeChanged
 * subscription per element that is guarded by a shared lock. Changing the engine moves a
 * LuaDesktopChanged subscription from the old engine to the new one. That event can also trigger
 * the same one-time SizeChanged subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Windows.ControlsV2.Annotations;
using Velrinex.Client.Windows.Controls.LuaContainer;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Lua.Controls
{
    /// <summary>
    /// Derived controls get their engine through the constructor, which must be given a
    /// BasicLuaEngine. They route script event handlers through the nested LuaEvent helper.
    /// </summary>
    public abstract class UserInterfaceElement : UserControl, IUserInterfaceElement, INotifyPropertyChanged
    {
        /// <summary>
        /// The hiding Width and Height properties store their values here. Layout size is not
        /// driven by these; WidthRequest, HeightRequest and the percent setters write base.Width
        /// and base.Height instead.
        /// </summary>
        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(Double), typeof(UserInterfaceElement));
        public static readonly DependencyProperty HeightProperty = DependencyProperty.Register("Height", typeof(Double), typeof(UserInterfaceElement));
        /// <summary>
        /// Converts the script's LuaVisibility into WPF Visibility on every change, so the control
        /// actually shows or hides.
        /// </summary>
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register("Visible", typeof(LuaVisibility), typeof(UserInterfaceElement), new PropertyMetadata((s, e) =>
        {
            if (s is UserInterfaceElement r) r.OnVisibilityChanged(e);
        }));
        /// <summary>
        /// Moves the LuaDesktopChanged subscription from the old engine to the new one whenever
        /// Engine is replaced, including the first assignment in the constructor.
        /// </summary>
        public static readonly DependencyProperty EngineProperty = DependencyProperty.Register("Engine", typeof(BasicLuaEngine), typeof(UserInterfaceElement), new PropertyMetadata((s, e) =>
        {
            if (s is UserInterfaceElement r) r.UpdateDependsOnEngineProperty(e);
        }));
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(Boolean), typeof(UserInterfaceElement));
        /// <summary>
        /// A null colour is ignored, so Foreground keeps its previous value instead of being
        /// cleared.
        /// </summary>
        public static readonly DependencyProperty ForegroundColorProperty = DependencyProperty.Register("ForegroundColor", typeof(LuaColor), typeof(UserInterfaceElement), new PropertyMetadata((s, e) =>
        {
            if (e.NewValue != null && s is UserInterfaceElement r) r.Foreground = LuaColor.ToColor((LuaColor)e.NewValue);
        }));
        /// <summary>
        /// No callback is registered, so setting BackgroundColor does not repaint. The Color
        /// property is what writes Background.
        /// </summary>
        public static readonly DependencyProperty BackgroundColorProperty = DependencyProperty.Register("BackgroundColor", typeof(LuaColor), typeof(UserInterfaceElement));
        /// <summary>
        /// Each of the four margin callbacks rebuilds the whole Thickness from all four values.
        /// Setting only MarginLeft to 5 gives Thickness(5,0,0,0), since the others keep their
        /// default of 0.
        /// </summary>
        public static readonly DependencyProperty MarginLeftProperty = DependencyProperty.Register("MarginLeft", typeof(double), typeof(UserInterfaceElement), new PropertyMetadata((s, e) =>
        {
            if (s is UserInterfaceElement r) r.UpdateMarginProperty();
        }));
        public static readonly DependencyProperty MarginTopProperty = DependencyProperty.Register("MarginTop", typeof(double), typeof(UserInterfaceElement), new PropertyMetadata((s, e) =>
        {
            if (s is UserInterfaceElement r) r.UpdateMarginProperty();
        }));
        public static readonly DependencyProperty MarginRightProperty = DependencyProperty.Register("MarginRight", typeof(double), typeof(UserInterfaceElement), new PropertyMetadata((s, e) =>
        {
            if (s is UserInterfaceElement r) r.UpdateMarginProperty();
        }));
        public static readonly DependencyProperty MarginBottomProperty = DependencyProperty.Register("MarginBottom", typeof(double), typeof(UserInterfaceElement), new PropertyMetadata((s, e) =>
        {
            if (s is UserInterfaceElement r) r.UpdateMarginProperty();
        }));

        public LuaColor ForegroundColor
        {
            get => (LuaColor) GetValue(ForegroundColorProperty);
            set
            {
                SetValue(ForegroundColorProperty, value);
                // Both names are raised because this setter also changes the WPF Foreground
                // through the dependency-property callback.
                OnPropertyChanged(nameof(ForegroundColor));
                OnPropertyChanged(nameof(Foreground));
            }
        }

        /// <summary>
        /// An alias of ForegroundColor, so either name reads and writes the same value.
        /// </summary>
        public LuaColor TextColor
        {
            get => ForegroundColor;
            set => ForegroundColor = value;
        }

        public LuaColor BackgroundColor
        {
            get => (LuaColor) GetValue(BackgroundColorProperty);
            set
            {
                SetValue(BackgroundColorProperty, value); 
                OnPropertyChanged(nameof(BackgroundColor));
            }
        }

        /// <summary>
        /// Static, so one lock serializes the subscribe-once check across every element. It guards
        /// only the check-and-set of _attachedSizeChanged.
        /// </summary>
        private static readonly object LockObj = new object();

        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Lock-free add and remove. The loop retries when another thread swapped _propertyChanged
        /// between the read and the CompareExchange, so no concurrent subscription is lost.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler prevHandler, newHandler;
                do
                {
                    prevHandler = _propertyChanged;
                    newHandler = (PropertyChangedEventHandler)Delegate.Combine(prevHandler, value);
                } while (Interlocked.CompareExchange(ref _propertyChanged, newHandler, prevHandler) != prevHandler);
            }
            remove
            {
                PropertyChangedEventHandler prevHandler, newHandler;
                do
                {
                    prevHandler = _propertyChanged;
                    newHandler = (PropertyChangedEventHandler)Delegate.Remove(prevHandler, value);
                } while (Interlocked.CompareExchange(ref _propertyChanged, newHandler, prevHandler) != prevHandler);
            }
        }

        protected BasicLuaEngine Engine
        {
            get => (BasicLuaEngine)GetValue(EngineProperty);
            set => SetValue(EngineProperty, value);
        }

        protected UserInterfaceElement(ILuaEngine engine)
        {
            // Any engine that is not a BasicLuaEngine, null included, throws here. Engine is
            // assigned before InitComponent, so the engine callback has already subscribed by the
            // time defaults are applied.
            Engine = (engine is BasicLuaEngine be) ? be : throw new ArgumentException(ControlLocalizedStrings.ControlsUserInteralLuaEngineFailure); 
            InitComponent();
        }
        
        protected ILuaEngine SetEngine
        {
            // A write-only setter with the same type check as the constructor.
            set => Engine = (value is BasicLuaEngine be) ? be : throw new ArgumentException(ControlLocalizedStrings.ControlsUserInteralLuaEngineFailure);
        }

        public DesktopLuaEngine DesktopEngine
        {
            // Returns null when the engine is a BasicLuaEngine but not a DesktopLuaEngine.
            get => GetValue(EngineProperty) as DesktopLuaEngine;
            set
            {
                Engine = value;
            }
        }

        private void InitComponent()
        {
            // NaN means automatic size in WPF. Going through the Request setters also clears both
            // percent flags.
            WidthRequest = double.NaN;
            HeightRequest = double.NaN;
            ForegroundColor = LuaColor.Black;
            Background = Brushes.Transparent;
            Visible = LuaVisibility.Visible;
            IsEnabled = true;
        }

        public double Width
        {
            get => (double) GetValue(WidthProperty);
            set
            {
                SetValue(WidthProperty, value);
                // CallerMemberName supplies "Width" here.
                OnPropertyChanged();
            }
        }

        public double MarginLeft
        {
            get => (double) GetValue(MarginLeftProperty);
            set => SetValue(MarginLeftProperty, value);
        }

        public double MarginRight
        {
            get => (double) GetValue(MarginRightProperty);
            set => SetValue(MarginRightProperty, value);
        }

        public double MarginTop
        {
            get => (double) GetValue(MarginTopProperty);
            set => SetValue(MarginTopProperty, value);
        }

        public double MarginBottom
        {
            get => (double) GetValue(MarginBottomProperty);
            set => SetValue(MarginBottomProperty, value);
        }
        

        private void UpdateMarginProperty()
        {
            Margin = new Thickness(
                (double)GetValue(MarginLeftProperty),
                (double)GetValue(MarginTopProperty),
                (double)GetValue(MarginRightProperty),
                (double)GetValue(MarginBottomProperty)
                );
        }

        public LuaColor Color
        {
            get => LuaColor.FromColor(Background);
            // Unlike BackgroundColor, this converts directly to and from the WPF Background value.
            set => Background = LuaColor.ToColor(value);
        }

        public double Height
        {
            get => (double)GetValue(HeightProperty);
            set
            {
                SetValue(HeightProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The result is a percentage of the desktop element (the grandparent of Engine.LuaDesktop)
        /// less 110 units. For example, with ActualHeight 610 and a value of 50, the height is (610
        /// - 110) / 100 * 50 = 250.
        /// </summary>
        public Double HeightPercent
        {
            get => _heightPercent;
            set
            {
                if (Engine == null)
                {
                    Debug.WriteLine("Property HeightPercent changed while DesktopEngine is null?");
                    return;
                }

                // Stored only when there is an engine. If the desktop is not found, the value is
                // kept but no height is set and no resize subscription is made.
                _heightPercent = value;
                var parent = Engine.LuaDesktop?.Parent as FrameworkElement;
                var desktop = parent?.Parent as FrameworkElement;
                if (desktop == null)
                    return;

                base.Height = (desktop.ActualHeight - 110) / 100 * value;
                // Marks the height as percent-driven, so OnSizeChanged reapplies it on every form
                // resize.
                _sizeHeightPropertyChangeBlock = true;
                lock (LockObj)
                {
                    if (!_attachedSizeChanged && Engine.Form != null)
                    {
                        _attachedSizeChanged = true;
                        Engine.Form.SizeChanged += OnSizeChanged;
                    }
                }
            }
        }

        public double HeightRequest
        {
            get => base.Height;
            set
            {
                base.Height = value;
                // A fixed height stops percent reapplication. The SizeChanged subscription stays,
                // but it then does nothing for height.
                _sizeHeightPropertyChangeBlock = false;
            }
        }

        public bool IsEnabled
        {
            get => (bool) GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        public LuaVisibility Visible
        {
            get => (LuaVisibility) GetValue(VisibleProperty);
            set => SetValue(VisibleProperty, value);
        }

        public virtual void AddEvent(string eventName, string luaFunctionName)
        {
        }

        /// <summary>
        /// Hides UIElement.Focus and does nothing unless a derived control overrides it.
        /// </summary>
        public virtual void Focus()
        {

        }

        public double WidthPercent
        {
            get => _widthPercent;

            set
            {
                // Unlike HeightPercent, a missing engine leaves _widthPercent unchanged and logs
                // nothing.
                if (Engine == null)
                {
                    return;
                }
                _widthPercent = value;
                var parent = Engine.LuaDesktop?.Parent as FrameworkElement;
                var desktop = (parent?.Parent as FrameworkElement);
                if (desktop == null)
                {
                    return;
                }

                LuaContainer luaContainer = (Engine.Form?.Parent as LuaContainer); 
                if(luaContainer != null)
                {
                    // A form that scrolls reserves 20 more units. With ActualWidth 846 and a value
                    // of 50, a scrolling form gives (846 - 66) / 100 * 50 = 390; otherwise the
                    // result is (846 - 46) / 100 * 50 = 400.
                    bool hasLuaForm = luaContainer.Content is LuaForm luaForm && !luaForm.NoScroll;
                    base.Width = hasLuaForm ? (desktop.ActualWidth - 66) / 100 * value : (desktop.ActualWidth - 46) / 100 * value;
                }
                else
                {
                    base.Width = (desktop.ActualWidth - 46) / 100 * value;    
                }

                _sizeWidthPropertyChangeBlock = true;
                lock (LockObj)
                {
                    if (!_attachedSizeChanged && Engine.Form != null)
                    {
                        _attachedSizeChanged = true;
                        Engine.Form.SizeChanged += OnSizeChanged;
                    }
                }
            }
        }

        public double WidthRequest
        {
            get => base.Width;
            set
            {
                // Clears the flag before the width is written, so later form resizes no longer
                // override the fixed width.
                _sizeWidthPropertyChangeBlock = false;
                base.Width = value;
            }
        }
        
        /// <summary>
        /// Set once per element, whichever of the percent setters or OnEnginePropertyChanged
        /// subscribes first, so SizeChanged is never attached twice.
        /// </summary>
        private bool _attachedSizeChanged = false;

        private double _widthPercent;

        private double _heightPercent;

        private bool _sizeHeightPropertyChangeBlock = false;

        private bool _sizeWidthPropertyChangeBlock = false;

        /// <summary>
        /// Reassigning the stored percentages reruns the setters against the desktop's current
        /// size. Because _attachedSizeChanged is already true, this never adds another
        /// subscription.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_sizeWidthPropertyChangeBlock)
            {
                WidthPercent = _widthPercent;
            }

            if (_sizeHeightPropertyChangeBlock)
            {
                HeightPercent = _heightPercent;
            }
        }

        private void UpdateDependsOnEngineProperty(DependencyPropertyChangedEventArgs e)
        {
            // Only engines of this LuaEngine type are watched; any other engine type gets no
            // LuaDesktopChanged subscription. The old engine is released before the new one is
            // subscribed.
            var oldEngine = e.OldValue as Velrinex.Client.Windows.Controls.Lua.LuaEngine;
            if (oldEngine != null)
            {
                oldEngine.LuaDesktopChanged -= OnEnginePropertyChanged;
            }
            var newEngine = e.NewValue as Velrinex.Client.Windows.Controls.Lua.LuaEngine;
            if (newEngine != null)
            {
                newEngine.LuaDesktopChanged += OnEnginePropertyChanged;
            }
        }

        /// <summary>
        /// Attaches OnSizeChanged once; _attachedSizeChanged keeps later engine property changes
        /// from adding another subscription.
        /// </summary>
        void OnEnginePropertyChanged(object sender, RoutedEventArgs args)
        {
            // This path shares LockObj and the flag with the percent setters, so only the first of
            // them subscribes.
            lock (LockObj)
            {
                if (!_attachedSizeChanged)
                {
                    _attachedSizeChanged = true;
                    Engine.Form.SizeChanged += OnSizeChanged;
                }
            }
        }

        private void OnVisibilityChanged(DependencyPropertyChangedEventArgs e)
        {
            // Reads the current Visible rather than e.NewValue. Both hold the same value while the
            // callback runs.
            Visibility = Visible.ToVisibility();
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (_propertyChanged == null) return;
            _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        object IUserInterfaceElement.Tag
        {
            // Maps the interface's Tag onto the WPF Tag property, so scripts and WPF share one
            // value.
            get => GetValue(TagProperty);
            set => SetValue(TagProperty, value);
        }

        /// <summary>
        /// Calls a script function registered for an element's event with the given arguments,
        /// on the element's engine.
        /// </summary>
        protected static class LuaEvent
        {
            /// <summary>
            /// The args array is passed through unchanged, and the result of the engine's Call is
            /// returned to the caller.
            /// </summary>
            public static object[] Invoke(UserInterfaceElement element, string luaFunctionName, params object[] args)
            {
                return element.Engine.Call(luaFunctionName, args);
            }
        }
    }
}
