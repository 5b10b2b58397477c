using System;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.WaitIndicatorDialogBox;

/// <summary>
/// The busy indicator of the wait dialog: a running progress bar between Start and Stop, hidden
/// otherwise.
/// </summary>
public class VelrinexWaitIndicator : ProgressBar, IDisposable
{
    public VelrinexWaitIndicator()
    {
        Visibility = Visibility.Collapsed;
    }

    public void Start()
    {
        IsIndeterminate = true;
        Visibility = Visibility.Visible;
    }

    public void Stop()
    {
        IsIndeterminate = false;
        Visibility = Visibility.Collapsed;
    }

    public void Dispose()
    {
        Stop();
    }
}
