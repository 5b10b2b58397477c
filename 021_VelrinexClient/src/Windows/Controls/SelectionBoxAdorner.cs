/*
 * Puts an "X" button and an "OK" button on the adorner layer of a VelrinexControlField. A click on
 * either raises the single ButtonClick event with the adorner as sender. The buttons live in a
 * VisualCollection that VisualChildrenCount and GetVisualChild expose to WPF, and ArrangeOverride
 * places them side by side.
 */
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls
{
    public class SelectionBoxAdorner : Adorner
    {
        public VelrinexControlField ControlField { get; set; }

        private readonly Button _acceptButton;
        private readonly Button _deleteButton;
        private readonly VisualCollection _controlsCollection;

        protected override int VisualChildrenCount => _controlsCollection.Count;

        public SelectionBoxAdorner(System.Windows.UIElement adornedElement)
            : base(adornedElement)
        {
            // The cast throws if the adorned element is not a VelrinexControlField, so this
            // adorner only fits those fields.
            ControlField = (VelrinexControlField)adornedElement;
            _controlsCollection = new VisualCollection(this);
            // With Focusable false, a click on either button leaves keyboard focus where it was.
            _deleteButton = new Button
            {
                Content="X",
                Background = System.Windows.Media.Brushes.Red,
                Height = 18,
                Width = 40,
                FontSize = 10,
                Focusable = false,                
                Style = (System.Windows.Style)System.Windows.Application.Current.Resources["VelrinexButtonBorderless"],
            };
            _deleteButton.Click += Button_Click;
            _acceptButton = new Button
            {
                Content = "OK",
                Background= System.Windows.Media.Brushes.Green,
                Height = 18,
                Width = 40,
                FontSize = 10,
                Focusable = false,
                Style = (System.Windows.Style)System.Windows.Application.Current.Resources["VelrinexButtonBorderless"],
            };
            _acceptButton.Click += Button_Click;

            // Adding the buttons makes them visual children, which lets them render and take
            // clicks. Delete is index 0 and accept is index 1 in GetVisualChild.
            _controlsCollection.Add(_deleteButton);
            _controlsCollection.Add(_acceptButton);
        }

        public event System.Windows.RoutedEventHandler ButtonClick;

        /// <summary>
        /// Both buttons share this handler and the original event args are passed on, so a
        /// subscriber tells the buttons apart through e.Source.
        /// </summary>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ButtonClick?.Invoke(this, e);
        }

        public void Dispose()
        {
            _deleteButton.Click -= Button_Click;
            _acceptButton.Click -= Button_Click;
            this.ControlField = null;
        }

        protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
        {
            // Positions come from DesiredSize, not finalSize. With a desired size of 200 by 30,
            // accept goes at X 160 and Y 30, just below the desired box.
            double rightMostTarget = this.DesiredSize.Width;

            double Y = this.DesiredSize.Height;
            double X = rightMostTarget - _deleteButton.Width;

            _acceptButton.Arrange(new System.Windows.Rect(X, Y, _deleteButton.Width, _deleteButton.ActualHeight));

            // Continuing the example, delete goes at 160 minus a 2 gap minus 40, which is 118.
            X = X - 2 - _deleteButton.Width;
            _deleteButton.Arrange(new System.Windows.Rect(X, Y, _deleteButton.Width, _deleteButton.ActualHeight));

            return finalSize;
        }

        protected override System.Windows.Media.Visual GetVisualChild(int index)
        {
            return _controlsCollection[index];
        }
    }
}
