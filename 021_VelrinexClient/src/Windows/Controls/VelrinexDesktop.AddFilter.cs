/*
 * Opens a grid of database objects for a named object type, optionally narrowed by a filter,
 * inside the desktop control. Each path shows the spinning wheel and hides the search before
 * building a VelrinexObject. It then either switches to an already open grid with that name or
 * opens a new one. The spinner is stopped even when a step throws.
 */
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Database;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, ISpinningWheelContainer
    {
        /// <summary>
        /// Same steps as AddFilterAsync, but as async void, so callers can't await completion or
        /// catch its exceptions.
        /// </summary>
        public async void AddFilter(string name, cFilter filter)
        {
            try
            {
                StartSpinningWheel();
                await SetSearchVisibleAsync(false);
                string caption = string.Empty;
                string typeName = string.Empty;
                string title = string.Empty;
                string description = string.Empty;
                // Only typeName, the object's plural caption, is used below.
                typeName = Connector.GetDatabaseObjectCaptionPlural(name);
                VelrinexObject velrinex = new VelrinexObject(name, name, typeName, false);
                velrinex.Filter = filter;
                // The grid is looked up by the object name alone, so an open grid for that name is
                // just activated and the passed filter isn't applied to it.
                if (!await ActivateExistingGridAsync(velrinex.Name))
                    await ShowObjectGridAsync(velrinex, true, false, null, null, null, false, false, null);
            }
            finally
            {
                // Runs after the awaits finish or fail, so the spinner started above never stays
                // on.
                StopSpinningWheel();
            }
        }

        public async Task AddViewAsync(string name)
        {
            // A view here is the object list with no filter, passed as null.
            await AddFilterAsync(name, null);
        }

        public async Task AddFilterAsync(string name, cFilter filter)
        {
            try
            {
                StartSpinningWheel();
                await SetSearchVisibleAsync(false);
                string caption = string.Empty;
                string typeName = string.Empty;
                string title = string.Empty;
                string description = string.Empty;
                typeName = Connector.GetDatabaseObjectCaptionPlural(name);
                VelrinexObject velrinex = new VelrinexObject(name, name, typeName, false);
                velrinex.Filter = filter;
                if (!await ActivateExistingGridAsync(velrinex.Name))
                    await ShowObjectGridAsync(velrinex, true, false, null, null, null, false, false, null);
            }
            finally
            {
                StopSpinningWheel();
            }
        }
    }
}
