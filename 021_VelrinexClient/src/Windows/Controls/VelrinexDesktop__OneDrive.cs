/*
 * Starts a new desktop file from the OneDrive button: resets desktop view-model state, clears the
 * shown file name, then creates the file and saves the session for the plugin workspace.
 */
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;
using System.Windows;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : System.Windows.Controls.UserControl, ISpinningWheelContainer
    {
        /// <summary>
        /// Being async void, an exception from the awaited work reaches the dispatcher rather than
        /// a caller.
        /// </summary>
        private async void createDesktopFileOneDriveButton_Click(object sender, RoutedEventArgs e)
        {
            StaticHelper.GetViewModelLocator().DesktopVM.InitTicTacToe();
            this.MenuBarTxtFilename.Text = "";
            await this.CreateDesktopFileNew(true);
        }

        private async System.Threading.Tasks.Task CreateDesktopFileNew(bool isNew = false)
        {
            bool isCancel = false;
            bool isAlreadySaved = false;
            // Both flags start false and are passed by ref so CreateDesktopFile can set them.
            string desktopPath = CreateDesktopFile(ref isCancel, ref isAlreadySaved, isNew: isNew);
            await HandleCreateDesktopFileSaveCurrentSessionOnlyNew_Async(desktopPath, this.pluginWorkspace).ConfigureAwait(false);

        }
    }
}
