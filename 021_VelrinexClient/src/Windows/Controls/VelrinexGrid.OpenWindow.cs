using System;
using System.Threading.Tasks;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;
using IServerConnector = Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        /// <summary>
        /// Opens the grid with specific objectName and fieldNames.
        /// </summary>
        /// <param name="connector">The connector for this database</param>
        /// <param name="objectName">The object name to open the grid on</param>
        /// <param name="fieldNames">The field names to open the grid on</param>
        /// <param name="gridType">The grid type to open the grid on</param>
        /// <param name="bOpen">The boolean is open</param>
        /// <param name="isStartDesktopMenu">Check if start menu is desktop menu</param>
        public async Task OpenWindow(IServerConnector connector, string objectName, cFieldNames fieldNames, GridType gridType, bool bOpen, bool isStartDesktopMenu = false)
        {
            // Forwards to fillGrid with null for the two arguments this overload does not take
            // (filter text and source record), so the grid opens only from the object name, field
            // names, grid type and open state given here. Any exception from fillGrid is not caught
            // and reaches the awaiting caller.
            await this.fillGrid(connector, objectName, fieldNames, null, gridType, bOpen, null, isStartDesktopMenu);
        }
    }
}
