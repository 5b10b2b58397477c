using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings
    {
        /// <summary>
        ///     Refreshes the current object together with its child objects and attached objects.
        /// </summary>
        public async Task RefreshObjectWithChildrenAsync()
        {
            await ShowDataAsync(null, true, true);
        }

        /// <summary>
        /// With both defaults false, a call without arguments reloads only the object itself and
        /// leaves out its children and attached objects.
        /// </summary>
        public async Task RefreshObject(bool bWithChildDatabaseObjects = false, bool showAttachedObjects = false)
        {
            await ShowDataAsync(null, bWithChildDatabaseObjects, showAttachedObjects);
        }

        /// <summary>
        /// Unlike the overload above, this one always reloads the attached objects, and it offers
        /// no parameter to turn that off.
        /// </summary>
        public async Task RefreshObject(Control? showNotThisControl, bool bWithChildDatabaseObjects = false)
        {
            await ShowDataAsync(showNotThisControl, bWithChildDatabaseObjects, true);
        }

        /// <summary>
        ///     Refreshes the current object with its child objects and attached objects, leaving no control out.
        /// </summary>
        public async Task RefreshAsync()
        {
            // Passes null so that no control is left out.
            await ShowDataAsync(null, true, true);
        }
    }
}
