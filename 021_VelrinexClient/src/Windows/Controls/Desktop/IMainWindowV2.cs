using Velrinex.Client.Common.DataLayer;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls.Desktop
{
    /// <summary>
    /// Main window services for tabs, desktops, the loading window and logoff.
    /// </summary>
    public interface IMainWindowV2
    {
        Task Logoff();
        void Activate();
        /// <summary>
        /// Both parameters are optional: the menu is hidden by default and editOptions defaults to
        /// null.
        /// </summary>
        Task<VelrinexDesktop> CreateNewTabAndDesktop(bool bShowMenu = false, EditOptions editOptions = null);
        void GoToMenu();
        void GoToDashboard();
        void GoToDesktop(VelrinexDesktop eDesktop);
        void ShowLoadingWindow();
        void HideLoadingWindow();
        void OnActiveElementChanged(VelrinexDesktop desktop);

        /// <summary>
        /// Stores the client identifier in the settings.
        /// </summary>
        void SaveClientToSettings(string clientGuid);

        /// <summary>
        /// Shows the dashboard for the given desktop and hands back the dashboard control (null
        /// when there is none).
        /// </summary>
        Task<VelrinexDashboard> ShowDashboardControl(VelrinexDesktop desktop);
    }
}
