/*
 * Rebuilds the grid or switches its design: RefreshGrid reruns initialization through the runner
 * unless it is disposed, and ApplyDesignAsync stores the chosen design before reapplying the
 * filter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Logging;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid
    {
        /// <summary>
        /// Being async void, callers cannot await or catch its failures, so errors are logged and
        /// shown here.
        /// </summary>
        public async void RefreshGrid()
        {
            LogWriter.Info(this, $"Grid refresh requested: {Name} / {GID}.", null, nameof(RefreshGrid));
            try
            {
                if (InitializationRunner.IsDisposed)
                {
                    LogWriter.Warn(this, "Grid refresh skipped, the runner is disposed.", null, nameof(RefreshGrid));
                    return;
                }
                await InitializationRunner.RunAsync(InitializeAsync, true);
            }
            catch (Exception ex)
            {
                typeof(VelrinexGrid).Log(ex, source: null, showMessage: true, level: LogLevel.Error, category: nameof(RefreshGrid));
            }
        }

        public async Task ApplyDesignAsync(string designName, string designValue, Dictionary<string, object> variables)
        {
            // Both design fields are set before filtering so ApplyFilterAsync sees the new design.
            SelectedDesignName = designName;
            SelectedDesignValue = designValue;
            await ApplyFilterAsync(true, variables);
        }
    }
}
