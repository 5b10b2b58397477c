// Stand-in for the WPF control suite's MVVM library (see DevExpress.Xpf.Core.v21.2.csproj): a behavior,
// an object that is attached to an element through Interaction.Behaviors and works on it.
using System;
using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity
{
    public abstract class Behavior : DependencyObject
    {
        /// <summary>The element the behavior is attached to; null while detached.</summary>
        public DependencyObject AssociatedObject { get; private set; }

        protected virtual Type AssociatedType => typeof(DependencyObject);

        public void Attach(DependencyObject obj)
        {
            if (obj != null && !AssociatedType.IsInstanceOfType(obj))
                throw new InvalidOperationException($"The behavior {GetType().Name} cannot be attached to a {obj.GetType().Name}.");
            AssociatedObject = obj;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        public new T AssociatedObject => (T)base.AssociatedObject;

        protected override Type AssociatedType => typeof(T);
    }
}
