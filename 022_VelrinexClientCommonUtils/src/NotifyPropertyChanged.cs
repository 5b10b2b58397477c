using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Velrinex.Client.Common.Utils.Helpers;

namespace Velrinex.Client.Common.Utils
{
    /// <summary>
    /// Propagates notification that a property value has changed.
    /// </summary>
    public class NotifyPropertyChanged : INotifyPropertyChanged
    {
        private object _sender;

        /// <summary>
        /// Gets the caller
        /// </summary>
        protected object Sender
        {
            get { return _sender; }
            set { _sender = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyPropertyChanged"></see> class.
        /// </summary>
        public NotifyPropertyChanged()
        {
            // Sender defaults to this object; the decorator constructor replaces it so events
            // appear to come from the wrapped object.
            Sender = this;
        }

        /// <summary>
        /// Notifies listeners that a property value has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies listeners that a property value has changed.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // While paused, notifications are dropped, not queued; nothing replays them when the
            // pause ends.
            if (IsPaused) return;

            // Copying the delegate first means a handler removed by another thread between the
            // null check and the call cannot cause a null invocation.
            var evt = PropertyChanged;
            if (evt == null) return;
            evt(Sender, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (IsPaused) return;

            var evt = PropertyChanged;
            if (evt == null) return;
            // The given sender is passed on unchanged, so forwarded events keep their original
            // source rather than Sender.
            evt(sender, args);
        }

        /// <summary>
        /// Fires the property changed on all properties.
        /// </summary>
        public void FirePropertyChangedOnAllProperties(Func<PropertyInfo, bool> filter = null)
        {
            // A null filter means every public property raises a notification.
            filter = filter ?? (pi => true);

            // GetType() reflects the runtime type, so properties declared on derived classes are
            // included.
            GetType()
                .GetProperties()
                .Where(filter)
                .ForEach(e => OnPropertyChanged(e.Name));
        }

        public bool IsPaused { get; set; }

        public IDisposable WithoutChangeNotifications(bool isActive)
        {
            // Only one flag backs the pause, so nested pausers do not stack: disposing the inner
            // one resumes notifications while the outer is still open.
            return new PropertyPauser(this, isActive);
        }

        public void AssignEventHandlersFrom(params NotifyPropertyChanged[] anotherInstances)
        {
            AssignEventHandlersFrom(false, anotherInstances);
        }

        public void AssignEventHandlersFrom(bool removeDuplicates, params NotifyPropertyChanged[] anotherInstances)
        {
            if (removeDuplicates)
            {
                // This object's own handlers are included and Distinct drops delegates that
                // compare equal, so a handler subscribed on several instances is kept once.
                var checkList = CollectionHelpers.Yield<NotifyPropertyChanged>(this).Concat(anotherInstances).SelectManyNullSafe(p => p.PropertyChanged?.GetInvocationList()).Distinct().ToList();
                // Clearing first and re-adding the combined list keeps duplicates out of the
                // result.
                PropertyChanged = null;
                foreach (var e in checkList)
                    PropertyChanged += (PropertyChangedEventHandler)e;
            }
            else
                foreach (var e in anotherInstances.SelectManyNullSafe(p => p.PropertyChanged?.GetInvocationList()))
                    PropertyChanged += (PropertyChangedEventHandler)e;
        }

        public void SetEventHandlersFrom(NotifyPropertyChanged otherInstance)
        {
            // This replaces all existing handlers; a null source leaves this object with none.
            PropertyChanged = otherInstance.PropertyChanged;
        }
    }

    public class NotifyPropertyChangedDecorator : NotifyPropertyChanged
    {
        public NotifyPropertyChangedDecorator(object sender)
        {
            // Events raised through the base overload report this object as their sender.
            Sender = sender;
        }

        /// <summary>
        /// These public overloads expose the protected raisers so outside code can raise events for
        /// the decorated object.
        /// </summary>
        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }

        public virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(sender, args);
        }
    }
}
