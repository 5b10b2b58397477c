using System;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Watches one property of a dependency object (a grid column, for instance) through a one-way
    /// binding and raises <see cref="ValueChanged"/> whenever the bound value changes. The watched
    /// object is held weakly, so the notifier does not keep it alive. ValueChanged is raised with
    /// the watched object as sender.
    /// </summary>
    public sealed class PropertyChangeNotifier : DependencyObject, IDisposable
    {
        private readonly WeakReference _propertySource;

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(object), typeof(PropertyChangeNotifier),
                    new FrameworkPropertyMetadata(null, OnValueChanged));

        public PropertyChangeNotifier(DependencyObject propertySource, string path)
            : this(propertySource, new PropertyPath(path))
        {
        }

        public PropertyChangeNotifier(DependencyObject propertySource, DependencyProperty property)
            : this(propertySource, new PropertyPath(property))
        {
        }

        public PropertyChangeNotifier(DependencyObject propertySource, PropertyPath property)
        {
            if (propertySource == null)
                throw new ArgumentNullException(nameof(propertySource));
            if (property == null)
                throw new ArgumentNullException(nameof(property));

            _propertySource = new WeakReference(propertySource);
            Binding binding = new Binding
            {
                Path = property,
                Mode = BindingMode.OneWay,
                Source = propertySource
            };
            BindingOperations.SetBinding(this, ValueProperty, binding);
        }

        /// <summary>
        /// The watched object, or null once it has been collected.
        /// </summary>
        public DependencyObject PropertySource => _propertySource.IsAlive ? _propertySource.Target as DependencyObject : null;

        /// <summary>
        /// The current value of the watched property.
        /// </summary>
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public event EventHandler ValueChanged;

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PropertyChangeNotifier notifier = (PropertyChangeNotifier)d;
            notifier.ValueChanged?.Invoke(notifier.PropertySource, EventArgs.Empty);
        }

        /// <summary>
        /// Drops the binding; no further ValueChanged is raised.
        /// </summary>
        public void Dispose()
        {
            BindingOperations.ClearBinding(this, ValueProperty);
        }
    }
}
