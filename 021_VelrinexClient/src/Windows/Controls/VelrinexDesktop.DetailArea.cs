using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl
    {
        private RoutedEventHandler detailViewOpenedHandler;

        /// <summary>
        /// The control shown as the desktop's content that keeps its own back and forward history
        /// (the hierarchical object manager); the desktop's back and forward buttons reach it through
        /// GoBackEmbedded and GoForwardEmbedded.
        /// </summary>
        public ISelfHistoryManagedControl SelfHistoryManagedControl { get; private set; }

        /// <summary>
        /// Raised when the desktop has opened a detail view; the sender is the view.
        /// </summary>
        public event RoutedEventHandler DetailViewOpened
        {
            add { detailViewOpenedHandler += value; }
            remove { detailViewOpenedHandler -= value; }
        }

        public void SetSelfHistoryManagedControl(ISelfHistoryManagedControl control)
        {
            this.SelfHistoryManagedControl = control;
        }

        /// <summary>
        /// Puts the element into the desktop's detail area (null empties it).
        /// </summary>
        public Task SetDetailViewAsync(UIElement element)
        {
            this.contentControl.Content = element;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows the detail area and gives its detail view the focus.
        /// </summary>
        public Task ShowDetailViewAsync()
        {
            this.contentControl.Visibility = Visibility.Visible;
            this.ActivateDetailView();
            return Task.CompletedTask;
        }

        private void OnDetailViewOpened(VelrinexDetailViewEx detailView)
        {
            this.detailViewOpenedHandler?.Invoke(detailView, new RoutedEventArgs());
        }
    }
}
