/*
 * Sends the server methods whose ShouldExecute is true through the connector in one round trip,
 * then hands each method its own reply string. If only one method remains, it is sent on its own;
 * several are wrapped into one batched method; if none remain, nothing is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Common.ServerConnector.Methods
{
    public class BatchedServerMethodExecutor : IServerMethodExecutor
    {
        readonly IServerConnector serverConnector;

        public BatchedServerMethodExecutor(IServerConnector serverConnector)
        {
            this.serverConnector = serverConnector;
        }

        public async Task ExecuteAsync(params IServerMethod[] methods)
        {
            await InternalExecuteAsync(methods);
        }

        private async Task InternalExecuteAsync(params IServerMethod[] serverMethods)
        {
            List<IServerMethod> toExecute = serverMethods.Where(m => m.ShouldExecute).ToList();

            if (toExecute.Count == 1)
            {
                // A single method is sent as itself, so its whole result string is its reply.
                JsonMethod jsonMethod = JsonMethod.FromMethodCallParams(toExecute[0].GetMethodCallParams());
                string result = await serverConnector.DoMethod(serverConnector.SessionGUID, jsonMethod.Name, jsonMethod.Data);
                toExecute[0].Execute(result);
            }
            else if (toExecute.Count > 1)
            {
                var methodsEnumerable = toExecute.Select(m => m.GetMethodCallParams());
                JsonMethod jsonBatch = new Json.Json().GetBatchedServerMethod(0, methodsEnumerable.Select(m => JsonMethod.FromMethodCallParams(m)).ToArray());
                string result = await serverConnector.DoMethod(serverConnector.SessionGUID, jsonBatch.Name, jsonBatch.Data);
                // The batch reply carries one entry per method under "Methods"; each entry is
                // turned back into a string so a method receives the same kind of text as in the
                // single-method case.
                var replies = JObject.Parse(result)["Methods"].Children().AsJEnumerable();
                List<string> responses = new List<string>();
                foreach (var x in replies)
                {
                    responses.Add(x.ToString());
                }

                // Reply i goes to method i, so the server must answer in request order; fewer
                // replies than methods makes responses[i] throw.
                for (int i = 0; i < toExecute.Count; i++)
                {
                    toExecute[i].Execute(responses[i]);
                }
            }
        }
    }
}
