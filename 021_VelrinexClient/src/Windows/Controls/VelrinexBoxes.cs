/*
 * A fixed-size WPF tile (120 by 170) that shows an optional base64 icon, a name and an action
 * button, and adds itself to the BoxesPanel passed in when it is constructed. A left press on an
 * inactive box calls ClearActive on that panel, marks this box active and invokes any Click
 * subscribers. The action button runs AttachObject. Dropped file lists, or text saved first to a
 * temporary file, go to CreateDocuments, while a drag carrying "InternalDragFormat" sets
 * dragDropped so that the next drop is only acknowledged.
 */
namespace Velrinex.Client.Windows.Controls;

using Client.Common.DataLayer.ServerClasses;

using global::System;
using global::System.Collections.Specialized;
using global::System.IO;
using global::System.Threading;
using global::System.Threading.Tasks;
using global::System.Windows;
using global::System.Windows.Controls;
using global::System.Windows.Input;
using global::System.Windows.Media.Imaging;

public partial class VelrinexBoxes
{
    public sealed partial class Box : Border
    {
        /// <summary>
        /// Set by OnDropTargetDragOver when the dragged data has the internal format, and cleared
        /// by OnDropAsync, which then marks the drop handled with Copy instead of creating
        /// documents.
        /// </summary>
        private bool dragDropped;
        public Box(VelrinexDesktop desktop, IServerConnector connector, BoxesPanel bp, string guid, string name, bool active, object imgBase64)
        {
            this.desktop = desktop;
            this.connector = connector;
            this.parentPanel = bp;
            this.GUID = guid;
            this.Name = name;
            this.Active = active;
            this.Width = 120;
            this.Height = 170;
            this.BorderThickness = new Thickness(1);
            this.CornerRadius = new CornerRadius(6);
            this.Padding = new Thickness(4);
            // This is a tunnelling event, so it runs before the button sees the press. When it
            // activates the box it marks the press handled, so a first press on an inactive box
            // activates the box instead of clicking its button.
            this.PreviewMouseLeftButtonDown += this.OnBoxMouseUp;
            this.AllowDrop = true;
            this.PreviewDrop += this.OnDropAsync;
            this.PreviewDragOver += this.OnDropTargetDragOver;

            Grid g = new();
            g.RowDefinitions.Add(new RowDefinition());
            // The icon row takes whatever height is left after 40 units for the name and 25 for
            // the button.
            g.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            g.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            this.Child = g;
            Image iconImage = new()
            {
                Margin = new Thickness(6, 6, 6, 6)
            };
            iconImage.HorizontalAlignment = HorizontalAlignment.Center;
            Grid.SetRow(iconImage, 0);
            // The icon is decoded only from a value that is not null, not DBNull and not an empty
            // string. Any other value leaves the image empty.
            if (imgBase64 != null && imgBase64 != DBNull.Value && String.Empty != imgBase64.ToString())
            {
                BitmapImage bitmap = new();
                bitmap.BeginInit();
                // Text that is not valid base64 makes Convert throw a FormatException, and that
                // exception escapes the constructor.
                var bytes = Convert.FromBase64String(imgBase64.ToString()!);
                bitmap.StreamSource = new MemoryStream(bytes);
                bitmap.EndInit();
                iconImage.Source = bitmap;
            }
            else
            {
                iconImage.Source = null;
            }

            g.Children.Add(iconImage);

            TextBlock textBlockText = new TextBlock();
            textBlockText.Margin = new Thickness(8, 4, 4, 4);
            textBlockText.Text = name;
            textBlockText.HorizontalAlignment = HorizontalAlignment.Center;
            Grid.SetRow(textBlockText, 1);
            textBlockText.VerticalAlignment = VerticalAlignment.Bottom;
            textBlockText.TextWrapping = TextWrapping.Wrap;
            g.Children.Add(textBlockText);

            // The box places itself in the panel, so callers must not add it again.
            bp.Children.Add(this);

            Button actionButton = new()
            {
                Content = Orbit.Sixth(),
                Margin = new Thickness(4)
            };
            g.Children.Add(actionButton);
            Grid.SetRow(actionButton, 2);
            actionButton.Click += this.OnBoxClick;
        }
        /// <summary>
        /// Each accessor reads the delegate, builds a combined or reduced copy and swaps it in with
        /// CompareExchange. If another thread replaced the delegate in between, the loop retries
        /// with the newer value, so no subscription is lost.
        /// </summary>
        public event RoutedEventHandler? Click
        {
            add
            {
                RoutedEventHandler? handler2;
                RoutedEventHandler? handler = this.clickHandler;
                do
                {
                    handler2 = handler;
                    RoutedEventHandler? handler3 = handler2 + value;
                    handler = Interlocked.CompareExchange(ref this.clickHandler, handler3, handler2);
                }
                while (handler != handler2);

                return;
            }
            remove
            {
                RoutedEventHandler? routedEvent2;
                RoutedEventHandler? routedEvent = clickHandler;
                do
                {
                    routedEvent2 = routedEvent;
                    RoutedEventHandler? routedEvent3 = routedEvent2 - value;
                    routedEvent = Interlocked.CompareExchange(ref clickHandler, routedEvent3, routedEvent2);
                }
                while (routedEvent != routedEvent2);
                return;
            }
        }

        /// <summary>
        /// This is async void, so any exception from AttachObject surfaces on the dispatcher rather
        /// than to a caller.
        /// </summary>
        async void OnBoxClick(object sender, RoutedEventArgs e)
        {
            await this.AttachObject();
        }

        async void OnDropAsync(object sender, DragEventArgs e)
        {
            // A drag of internal data was seen over this box, so the drop is acknowledged and no
            // documents are created.
            if (this.dragDropped == true)
            {
                e.Effects = DragDropEffects.Copy;
                this.dragDropped = false;
                e.Handled = true;
                return;
            }
            if (e.Data == null)
            {
                return;
            }
            // Data that is not a DataObject skips document creation but is still marked handled
            // below.
            var data = e.Data as DataObject;
            if (data != null)
            {
                if (data.ContainsFileDropList())
                {
                    e.Effects = DragDropEffects.Copy;
                    await this.CreateDocuments(data.GetFileDropList(), true);
                }
                else if (data.ContainsText())
                {
                    e.Effects = DragDropEffects.Copy;
                    // GetTempFileName creates an empty file, the dropped text is written into it,
                    // and deleteFiles is passed as true for it.
                    string textFile = Path.GetTempFileName();
                    await File.WriteAllTextAsync(textFile, data.GetText());
                    await this.CreateDocuments(new StringCollection { textFile }, true);
                }
                else
                {
                    // Any other format is left unhandled so that other handlers can still process
                    // the drop.
                    return;
                }
            }
            e.Handled = true;
        }

        void OnDropTargetDragOver(object sender, DragEventArgs e)
        {
            // The flag is reset on every drag-over event, so a value left from an earlier drag
            // cannot carry over.
            this.dragDropped = false;

            var dataObject = e.Data as DataObject;
            if (dataObject != null && dataObject.ContainsFileDropList())
            {
                e.Effects = DragDropEffects.Copy;
            }
            else if (e.Data.GetDataPresent("InternalDragFormat"))
            {
                e.Effects = DragDropEffects.Copy;
                this.dragDropped = true;
            }

            e.Handled = true;
        }
        public async Task CreateDocuments(StringCollection? files, bool deleteFiles)
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// This method is wired to PreviewMouseLeftButtonDown. An already active box returns
        /// without marking the press handled, so the press still reaches its children.
        /// </summary>
        void OnBoxMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (this.Active)
            {
                return;
            }

            this.parentPanel.ClearActive();
            this.Active = true;
            e.Handled = true;

            // The delegate is copied to a local first, so a concurrent remove between the null
            // check and the call cannot leave it null.
            var ch = this.clickHandler;
            if (ch == null)
            {
                return;
            }

            // Subscribers are called directly with empty RoutedEventArgs, not through routing in
            // the element tree.
            ch.Invoke(this, new());
        }

        public async Task AttachObject()
        {
            await Task.CompletedTask;
        }
    }
}
