/*
 * Holds shared JSON writer settings as static members of an abstract class.
 */
using Newtonsoft.Json;

namespace Velrinex.Client.Common.Json
{
    public abstract class JsonMethods
    {
        public static int DefaultVersion
        {
            get
            {
                return 2;
            }
        }
        public static void SetJSONWriterSettings(int version, JsonWriter jSONWriter)
        {
            jSONWriter.Formatting = Formatting.None;
            // Only version 1 writes dates in the Microsoft date format. Every other version,
            // including the default of 2, leaves the date format as the writer had it and writes
            // DateTime values as local time.
            if (version == 1)
            {
                jSONWriter.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
            }
            else
            {
                jSONWriter.DateTimeZoneHandling = DateTimeZoneHandling.Local;
            }
        }
    }
}
