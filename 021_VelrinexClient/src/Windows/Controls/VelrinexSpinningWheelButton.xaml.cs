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
        // The button keeps its own view model, so callers can set text, size, colour and task
        // right after construction; the inner button binds to it.
        ViewModel = new SpinningWheelButtonViewModel();
    }
        

    /// <summary>
    /// async void so the click handler can await; an exception from the task propagates to the
    /// dispatcher, and Completed is raised only when the task succeeds.
    /// </summary>
    private async void ButtonOnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            ViewModel.IsLoading = true;
            ViewModel.Result = await ViewModel.Task(this);
            
            Completed?.Invoke(this, new RoutedEventArgs());
        }
        finally
        {
            // Runs even on failure, so the busy state never stays stuck on.
            ViewModel.IsLoading = false;
        }
    }
}
