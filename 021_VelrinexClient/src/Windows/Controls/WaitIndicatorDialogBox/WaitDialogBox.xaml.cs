using System;
using System.Windows;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Controls.WaitIndicatorDialogBox;
/// <summary>
/// Interaktionslogik für WaitDialogBox.xaml
/// </summary>
public partial class WaitDialogBox : Window, IDisposable
{
    public WaitDialogBox()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// Zeigt den Dialog
    /// </summary>
    /// <param name="parent"></param>
    public void Open( Window parent )
    {
        // hier ausführen, damit es nicht zum übertünchen des Waitdialog kommt, 
        // weil der gerade im Main-Thread ausgeführt wird
        Application.Current.Dispatcher.BeginInvoke( DispatcherPriority.Normal, new Action( () =>
        {
            // The whole body runs later as a queued dispatcher operation, so Open returns before
            // the dialog is positioned or shown, and it is posted to the application dispatcher
            // rather than run on the calling thread.
            if ( parent != null )
            {
                this.Owner = parent;

                var hwnd = new System.Windows.Interop.WindowInteropHelper( parent ).Handle;

                var screen = System.Windows.Forms.Screen.FromHandle( hwnd );

                // A maximised parent's Left and Top do not describe its visible area, so the
                // bounds of the screen holding its handle are used instead.
                if ( parent.WindowState == WindowState.Maximized )
                {
                    // nicht wie in anderen auf den WorkingArea gehen sondern auf das gesamte 
                    // 4k monitor einer verwendung
                    var rect = screen.Bounds;

                    var fromDevice = PresentationSource.FromVisual( parent ).CompositionTarget.TransformFromDevice;
                    var topLeft = fromDevice.Transform( new Point( rect.Left, rect.Top ) );
                    var bottomRight = fromDevice.Transform( new Point( rect.Right, rect.Bottom ) );

                    this.Left = topLeft.X;
                    this.Top = topLeft.Y;
                    this.Width = bottomRight.X - topLeft.X;
                    this.Height = bottomRight.Y - topLeft.Y;
                }
                else
                {
                    // Position und Größe des Parent übernehmen
                    this.Left = parent.Left;
                    this.Top = parent.Top;
                    // ActualWidth and ActualHeight are rendered sizes; they stay zero until the
                    // parent has been laid out.
                    this.Width = parent.ActualWidth;
                    this.Height = parent.ActualHeight;
                }
            }
            else
            {
                this.WindowState = WindowState.Maximized;
            }

            this.WaitingIndicator.Start();
            this.Visibility = Visibility.Visible;
            this.Activate();
        } ) );
    }

    /// <summary>
    /// Hides the base Window.Hide; only Visibility is collapsed, and the indicator is stopped after
    /// queueing.
    /// </summary>
    public void Hide()
    {
        Application.Current.Dispatcher.BeginInvoke( DispatcherPriority.Normal, new Action( () =>
        {
            this.Visibility = Visibility.Collapsed;
            this.WaitingIndicator.Stop();
        } ) );
    }

    public void Dispose()
    {
        this.WaitingIndicator.Dispose();
    }
}
