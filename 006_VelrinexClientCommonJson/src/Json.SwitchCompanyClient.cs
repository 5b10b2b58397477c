/*
 * Builds a one-property JSON object as text and pairs it with the method name SwitchCompanyClient.
 */
using System.Text;
using System.IO;
using System.Security;
using Velrinex.Types;
using Velrinex.Client.Common.DataLayer;
using Newtonsoft.Json;

namespace Velrinex.Client.Common.Json
{
    public partial class Json
    {
        public JsonMethod GetMethodSwitchCompanyClient(int version, string clientGUID)
        {
            var sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);

            using (JsonWriter jw = new JsonTextWriter(sw))
            {
                // Settings chosen by version are applied before any token, so they govern the
                // whole object.
                SetJSONWriterSettings(version, jw);
                jw.WriteStartObject();
                jw.WritePropertyName("version");
                jw.WriteValue(clientGUID);
                jw.WriteEndObject();
            }

            // Read only after the using block, whose dispose flushes the writer's output into sb.
            return new JsonMethod("SwitchCompanyClient", sw.ToString());
        }
    }
}
