namespace Velrinex.Client.Common.Models
{
    using System;
    using System.ComponentModel;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    using Velrinex.Client.Common.Utils;

    /// <summary>
    /// base class for all models (viewmodels)
    /// </summary>
    public abstract class ModelBase : Disposable, INotifyPropertyChanged
    {

        /// <summary>
        /// Created lazily by the Notifyer property on first use, so a model that never raises or
        /// subscribes never allocates a decorator.
        /// </summary>
        private NotifyPropertyChangedDecorator notifyer = null;

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Handlers are stored on the decorator, not on this class, so subscribing and raising
            // both go through the same lazily created instance.
            add { this.Notifyer.PropertyChanged += value; }
            remove { this.Notifyer.PropertyChanged -= value; }
        }

        /// <summary>
        /// Fires the Property Changed Event
        /// </summary>
        /// <param name="propertyName">Name of the changed Property. if null then the decorator will search for the Name
        /// in its cache </param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        { this.Notifyer.OnPropertyChanged(propertyName); }

        /// <inheritdoc />
        public void FirePropertyChangedOnAllProperties(Func<PropertyInfo, bool> filter = null)
        { this.Notifyer.FirePropertyChangedOnAllProperties(filter); }

        /// <summary>
        /// Does not fire the event when the parameter is true
        /// can be used to restore state for example
        /// </summary>
        /// <param name="isActive">true if the events should not be fired</param>
        /// <returns>itself</returns>
        public IDisposable WithoutChangeNotifications( bool isActive)
        { return this.Notifyer.WithoutChangeNotifications(isActive); }

        /// <inheritdoc />
        public void AssignEventHandlersFrom(params NotifyPropertyChanged[] anotherInstances)
        {
            // Copies handlers from other instances onto this model's decorator; subscribers of
            // those instances will then also receive this model's notices.
            this.Notifyer.AssignEventHandlersFrom(anotherInstances); 
        }

        /// <inheritdoc />
        public void AssignEventHandlersFrom(bool removeDuplicates, params NotifyPropertyChanged[] anotherInstances)
        {
            // Same as the overload above, with removeDuplicates passed through so a handler
            // already attached can be kept from being added twice.
            this.Notifyer.AssignEventHandlersFrom(removeDuplicates, anotherInstances); 
        }

        /// <inheritdoc />
        public void SetEventHandlersFrom(NotifyPropertyChanged otherInstance)
        { this.Notifyer.SetEventHandlersFrom(otherInstance); }

        /// <inheritdoc />
        public bool IsPaused
        {
            // Both getter and setter go through Notifyer, so reading IsPaused alone is enough to
            // create the decorator.
            get { return this.Notifyer.IsPaused; }
            set
            {
                // Pausing is held by the decorator, so it applies to every handler attached here,
                // including ones copied from other instances.
                this.Notifyer.IsPaused = value;
            }
        }

        /// <summary>
        /// Decorator for the NotifyPropertyChanged methods
        /// </summary>
        /// <returns>the decorator</returns>
        private NotifyPropertyChangedDecorator Notifyer
        { get { return this.notifyer ?? ( this.notifyer = new NotifyPropertyChangedDecorator(this) ); } }

    }
}
