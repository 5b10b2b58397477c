namespace Velrinex.Client.Controls.Dashboard.Interfaces
{
    using System.Windows;
    using Velrinex.Client.Common.DataLayer.ServerClasses;
    using Velrinex.Client.Common.Lua;
    using Windows.Helpers;
    using Velrinex.Client.Common;
    using System.Threading.Tasks;

    /// <summary>
    /// The ParentWindow interface.
    /// </summary>
    public interface IParent 
    {
        /// <summary>
        /// Server connection used by views that this parent hosts.
        /// </summary>
        IServerConnector Connector { get; }

        /// <summary>
        /// Factory for the script engines that tiles and desktops run.
        /// </summary>
        ILuaFactory LuaFactory { get; }

        /// <summary>
        /// Creates a new script-driven desktop under this parent and returns it as a parent in its
        /// own right, so desktops can nest. The caption is optional.
        /// </summary>
        Task<IParent> CreateLuaDesktop(string caption = null);
    }

    /// <summary>
    /// The TileWithListDesign interface.
    /// </summary>
    /// <summary>
    /// A dashboard that stands on its own and can be turned into one whose variables depend on
    /// its host.
    /// </summary>
    public interface IIndependentDashboard
    {
        Task<IDependantDashboard> ChangeToDependantDashboard();
    }

    /// <summary>
    /// A dashboard whose variables depend on its host.
    /// </summary>
    public interface IDependantDashboard : IIndependentDashboard
    {
        System.Collections.Generic.IEnumerable<Controls.Dashboard.Models.VariableModels.DashboardVariableModel> DashboardVariables { get; }
    }

    public interface ITileWithListDesign
    {

        /// <summary>
        /// Gets or sets the selected list design.
        /// </summary>
        Controls.Dashboard.Models.SettingObjectModel SelectedListDesign { get; set; }
    }
}
