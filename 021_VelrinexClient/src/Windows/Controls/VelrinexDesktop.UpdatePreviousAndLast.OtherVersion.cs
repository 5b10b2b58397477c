/*
 * When nothing is busy, reloads the main content if it manages its own history and is not already
 * updating itself, then starts the report timer.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
{
    private async Task UpdatePreviousAndLast()
    {
        if (busyCount < 1)
        {
            // The cast gives null for any other content, so no reload happens.
            var selfManaged = MainContent as ISelfHistoryManagedControl;
            if (selfManaged != null && !selfManaged.IsSelfUpdating)
            {
                await ReloadElementAsync(MainContent, false, true);
            }
        }

        // Runs whether or not the reload ran.
        ReportTimer.Start();
    }
}
