using System.Threading.Tasks;

namespace Velrinex.Client.Common.ServerConnector.Methods
{
    /// <summary>
    /// Implementations decide which of the given requests actually reach the server; the returned
    /// task completes once all of them have finished.
    /// </summary>
    public interface IServerMethodExecutor
    {
        /// <summary>
        /// Führt die übergebenen Serveranfragen aus
        /// </summary>
        /// <param name="methods">Die Liste der auszuführenden Methoden</param>
        Task ExecuteAsync(params DataLayer.ServerClasses.IServerMethod[] methods);
    }
}
