using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Windows.Controls.VelrinexSpinningWheelButton.ViewModel;

namespace Velrinex.Client.Windows.Controls;

public partial class SpinningWheelButton
{
    public SpinningWheelButtonViewModel ViewModel
    {
        // Null when DataContext is not this view model type.
        get => DataContext as SpinningWheelButtonViewModel;
        set => DataContext = value;
    }
        
    public event RoutedEventHandler Completed;
        
    public SpinningWheelButton()
    {
        InitializeComponent();
    }
        

    /// <summary>
    /// async void so the click handler can await; an exception from ButtonAction or
    /// ShowResultAction propagates to the dispatcher, and Completed is raised only when both
    /// succeed.
    /// </summary>
    private async void ButtonOnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            ViewModel.Busy = true;
            ViewModel.ShowResultAction(await ViewModel.ButtonAction(this));
            
            Completed?.Invoke(this, new RoutedEventArgs());
        }
        finally
        {
            // Runs even on failure, so the busy state never stays stuck on.
            ViewModel.Busy = false;
        }
    }
}
