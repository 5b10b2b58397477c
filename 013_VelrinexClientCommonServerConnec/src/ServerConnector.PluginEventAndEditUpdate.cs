/*
 * Dispatches named plugin events to plugin objects and runs named server-side object processes. It
 * also offers shorter EditUpdateRecord overloads that fill in default arguments for the
 * five-argument form. DoObjectProcess builds a JSON method call, sends it with the current session
 * through DoMethod, and reduces the reply to a single message string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;

namespace Velrinex.Client.Common.ServerConnector
{
    public partial class ServerConnector : IServerConnector, IDisposable
    {
        /// <summary>
        /// Each matching event gets the sender and tag and is awaited in turn, so handlers run one
        /// after another rather than concurrently; with no matching events nothing happens.
        /// </summary>
        public async Task DoPluginEvent(object sender, object tag, string name)
        {
            // Both loops walk ToList snapshots, not the live sequences.
            foreach (var pluginobject in this.PluginObjects.Where(p => p.Events.Any(evt => evt.Name == name)).ToList())
                foreach (var eventItem in pluginobject.Events.Where(evt => evt.Name == name).ToList())
                {
                    // Sender and Tag are stored on the event object itself, so they remain set
                    // after the handler returns.
                    eventItem.Sender = sender;
                    eventItem.Tag = tag;
                    await eventItem.ForPluginObject.DoEvent(eventItem);
                }
        }

        /// <summary>
        /// Defaults are no attributes and fromSynchronization false.
        /// </summary>
        public async Task<string> EditUpdateRecord(string objectName, string recordGuid, cFields fields)
        {
            return await this.EditUpdateRecord(objectName, recordGuid, fields, null, false);
        }

        public async Task<string> EditUpdateRecord(string objectName, string recordGuid, cFields fields, Dictionary<string,object> attributes)
        {
            return await this.EditUpdateRecord(objectName, recordGuid, fields, attributes, false);
        }
        public async Task<string> EditUpdateRecord(string objectName, string recordGuid, cFields fields, bool fromSynchronization)
        {
            return await this.EditUpdateRecord(objectName, recordGuid, fields, null, fromSynchronization);
        }

        public async Task<string> DoObjectProcess(string objectName, string processName, cProcessParameters parameters)
        {
            var method = new Json.Json().GetMethodDoObjectProcess(this.ActiveJSONVersion, objectName, processName, parameters);
            // The process call uses TimeoutProcess as its timeout.
            string strResult = await this.DoMethod(this.SessionGUID, method.Name, method.Data, this.TimeoutProcess);
            string strMessage = string.Empty;
            // An empty reply leaves the message empty.
            if (strResult.Length > 0)
            {
                if (this.Left(strResult, 1) != "")
                    strMessage = strResult;
                else
                {
                    // The reply is parsed as JSON; the Message element's text is returned if
                    // present, otherwise the raw reply.
                    var res = new JsonElement(strResult);
                    if (res.Elements.Exists(LanguageKeys.Constants.Message))
                        strMessage = res.Elements[LanguageKeys.Constants.Message].ValueString;
                    else
                        strMessage = strResult;
                }
            }
            return strMessage;
        }
    }
}
