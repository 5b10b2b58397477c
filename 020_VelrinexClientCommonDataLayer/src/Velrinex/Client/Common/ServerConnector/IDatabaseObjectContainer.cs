namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// A control or view model that holds database records (grid, detail view); the desktop and
    /// the plugins reach its record actions through this interface.
    /// </summary>
    public interface IDatabaseObjectContainer : IDatabaseObjectContainerBase
    {
    }
}
