/*
 * Navigation history contract: it builds from an array of navigation points, moves back, forward
 * or to the selected point, and reports IsBuilding. Only NavigateForward is synchronous.
 */
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls.Desktop
{
    public interface IAppLinkNavigator
    {
        bool IsBuilding { get; }

        Task BuildNavigation(string[] navigationPoints);

        Task NavigateBack();

        void NavigateForward();

        Task NavigateToSelected();
    }
}
