using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
    public partial class DesktopMenu : UserControl, IDesktop
    {
        /// <summary>
        /// True while a name search for the filter text runs (FilterDatabaseObjectsAsync).
        /// </summary>
        public bool IsBusy => isLoading;

        /// <summary>
        /// Fills the main menu when the desktop shows it: the groups and tiles of the database
        /// objects are built on the first call (ShowMenu), the task and appointment refresh is
        /// started once, and the organizer's entries are loaded (LoadDataAsync skips calls within 20
        /// seconds of the last one).
        /// </summary>
        public async Task LoadAsync()
        {
            if (Groups.Count == 0)
                ShowMenu();

            if (refreshTimer == null)
                ShowTasksBegin();

            await LoadDataAsync();
        }
    }
}
