/*
 * Asks the server for its feature vector and locked feature numbers, checks them against the
 * client, and stores the resulting feature set. The stored feature set then decides whether server
 * calls go through a batching or a basic method executor. A failed request is logged and replaced
 * by a fresh FeatureManager rather than stopping startup. A helper returns the client user field
 * name when a service client exists and that field is among the "pers" object fields.
 */
using System;
using System.Threading.Tasks;
using Velrinex.Client.Common.IO;
using Velrinex.Database;
using System.Collections.Generic;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Localization;
using Velrinex.Types;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.ServerConnector.Methods;
using System.Linq;
using System.Runtime.CompilerServices;
using Velrinex.Types.UserMapping;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.ServerConnector
{        
    public partial class ServerConnector : IServerConnector        
    {
        /// <summary>
        /// Sets both features and MethodExecutor. It throws only when the compatibility check
        /// reports NotCompatible; request or parse errors are logged and swallowed.
        /// </summary>
        public async Task GetServerInfo()
        {
            JsonMethod method = new Velrinex.Client.Common.Json.Json().GetMethodGetServerInfo(ActiveJSONVersion);
            FeatureCompatibility compatibility = null;
            try
            {
                // An empty answer skips the check, so compatibility stays null and features keep
                // whatever value they already had.
                string jsonAnswer = await this.DoMethod(string.Empty, method.Name, method.Data);
                if (jsonAnswer.Length > 0)
                {
                    Velrinex.Client.Common.DataLayer.Json.IJsonElement jsonCommon = new Velrinex.Client.Common.Json.JsonElement(jsonAnswer);
                    // Stays empty when the answer has no feature vector property, and that empty
                    // string is still passed to the compatibility check.
                    string serverCertificate = string.Empty;
                    List<int> lockedFeatures = new List<int>();
                    if (jsonCommon.Elements.Exists(cJSONPropertyNames.FeatureVector))
                        serverCertificate = jsonCommon.Elements[cJSONPropertyNames.FeatureVector].ValueString;
                    if (jsonCommon.Elements.Exists(cJSONPropertyNames.LockedFeatures))
                    {
                        foreach (Velrinex.Client.Common.DataLayer.Json.IJsonElement jsonElement in jsonCommon.Elements[cJSONPropertyNames.LockedFeatures].Elements)
                        {
                            // Entries that are not integers are dropped, so locked values "3",
                            // "x", "7" become {3, 7}.
                            if (int.TryParse(jsonElement.ValueString, out int value))
                                lockedFeatures.Add(value);
                        }
                    }
                    compatibility = CheckFeatureCompatibility(serverCertificate, lockedFeatures.ToArray());
                }
            }
            catch (Exception ex)
            {
                this.features = new FeatureManager();
                Log.Error(this, ex);
            }

            // The throw sits outside the try, so the catch above cannot log and swallow an
            // incompatible server.
            if (compatibility is object && compatibility.CompatibilityMode == ClientServerFeatureCompatibility.NotCompatible)
                throw new Exception("The client is not compatible with the server.");
            if (compatibility is object)
                this.features = compatibility.FeatureManager;

            Log.Info(this, "Feature state client: " + this.features.GetFeatureVectorString() + Constants.vbCr + "locked features : " + string.Join(",", this.features.GetLockedFeatures()));

            // Check for feature BatchedServerCommands -> if supported
            // the client automatically batches all commands together and sends them as a batch.
            if (features.IsSupported(Features.BatchedMethodCalls))
                this.MethodExecutor = new BatchedServerMethodExecutor(this);
            else
                this.MethodExecutor = new BasicServerMethodExecutor(this);
        }
        /// <summary>
        /// Returns the user field name only when ServiceClient is set and the "pers" fields contain
        /// it; every other case gives an empty string.
        /// </summary>
        private async Task<string> GetServiceClientInfo()
        {
            if (!ReferenceEquals(ServiceClient, null))
            {
                cFields Fields = await GetObjectFields("pers", false);
                if (Fields.ContainsKey(ClientFeature.CFuserField))
                    return ClientFeature.CFuserField;
                else
                    return "";
            }
            else
                return "";
        }
    }
}
