/*
 * Runs a batch of server methods concurrently. ExecuteAsync keeps only those whose ShouldExecute
 * is true, and each one builds its call parameters, sends them through the connector under its
 * session GUID, and then gets the returned string through Execute.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.ServerConnector.Methods
{
    public class BasicServerMethodExecutor : IServerMethodExecutor
    {
        private DataLayer.ServerClasses.IServerConnector ServerConnector { get; }

        public BasicServerMethodExecutor(DataLayer.ServerClasses.IServerConnector serverConnector)
        {
            this.ServerConnector = serverConnector;
        }

        /// <summary>
        /// Führt eine Methode aus
        /// </summary>
        /// <param name="method">Die Methode</param>
        private async Task DoMethod(DataLayer.ServerClasses.IServerMethod method)
        {
            DataLayer.ServerClasses.MethodCallParams methodParams = method.GetMethodCallParams();
            string r = await SendMethodAsync(methodParams);
            // Execute runs only after the server reply has arrived.
            method.Execute(r);
        }

        /// <summary>
        /// Sendet die Aufrufparameter an den Server
        /// </summary>
        /// <param name="methodParams">Die Aufrufparameter</param>
        private async Task<string> SendMethodAsync(DataLayer.ServerClasses.MethodCallParams methodParams)
        {
            // The session GUID is read from the connector on each call.
            return await ServerConnector.DoMethod(ServerConnector.SessionGUID, methodParams.Name, methodParams.Data);
        }

        public async Task ExecuteAsync(params DataLayer.ServerClasses.IServerMethod[] methods)
        {
            // All calls start together. With no methods, or none selected, the task completes at
            // once. If any call fails, the combined task faults, but the other calls still run.
            await Task.WhenAll(methods.Where(m => m.ShouldExecute).Select(DoMethod));
        }
    }
}
