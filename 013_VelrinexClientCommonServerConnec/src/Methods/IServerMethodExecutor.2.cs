using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Common.ServerConnector.Methods
{
    public interface IServerMethodExecutor
    {
        /// <summary>
        /// Runs several calls together; params also accepts a single call or none.
        /// </summary>
        Task ExecuteAsync(params IServerMethod[] methods);
    }
}
