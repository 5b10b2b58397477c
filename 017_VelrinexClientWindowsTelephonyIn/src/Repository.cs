/*
 * Persists the telephony settings, an active flag and the chosen TAPI line, as a two-line text
 * file "Velrinex\velrinex_tapi.config" under the user's local application data folder. Read
 * returns a default Configuration when the file is absent or anything fails. Otherwise each value
 * comes from the first line that starts with its key. Save writes "active:" and "line:" lines and
 * reports success or the error text as a Tuple instead of throwing.
 */
using Velrinex.Client.Common.Logging;
using System;
using System.IO;

namespace Velrinex.Client.Windows.TelephonyIntegration
{
    public class Repository
    {
        private readonly string _configFullPathFileName;
        private const string KeyActivate = "active:";
        private const string KeyLine = "line:";

        public Repository()
        {
            try
            {
                var baseDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                // Path.Combine creates no directory; if the Velrinex folder is absent,
                // WriteAllLines throws and Save reports failure.
                _configFullPathFileName = Path.Combine(baseDir, "Velrinex", "velrinex_tapi.config");
            }
            catch (System.Exception e)
            {
                // If this fails, the path stays null: File.Exists(null) is false, so Read returns
                // a default configuration, and Save's write throws and reports failure.
                Log.Error(this, "ctor", e, ".ctor");
            }
        }

        public Configuration Read()
        {
            try
            {
                if (File.Exists(_configFullPathFileName))
                    return ReadConfigFromFile();
            }
            catch (Exception e)
            {
                Log.Error(this, e.Message, e, nameof(Read));
            }

            return new Configuration();
        }

        private Configuration ReadConfigFromFile()
        {
            try
            {
                var fileLines = File.ReadAllLines(_configFullPathFileName);

                var active = ParseActive(fileLines);
                var line = ParseLine(fileLines);

                return new Configuration(active, line);
            }
            catch (Exception e)
            {
                Log.Error(this, "Fehler beim Lesen der Datei '" + _configFullPathFileName + "'", e, nameof(ReadConfigFromFile));
            }

            return new Configuration();
        }

        private bool ParseActive(string[] fileLines)
        {
            // A missing key yields an empty string, which TryParse rejects, so active defaults to
            // false. TryParse ignores case, so it reads back the "True"/"False" text that
            // GetContent writes.
            return !bool.TryParse(Parse(KeyActivate, fileLines), out var active)
                ? false
                : active;
        }

        private string ParseLine(string[] fileLines)
        {
            return Parse(KeyLine, fileLines);
        }

        private string Parse(string key, string[] fileLines)
        {
            var retVal = string.Empty;
            try
            {
                foreach (string fileLine in fileLines)
                {
                    // Only the file line is lowered before comparing, and the loop stops at the
                    // first match, so a duplicate key later in the file is ignored.
                    if (!fileLine.ToLower().StartsWith(key))
                        continue;

                    // The value is the line with the key text removed, kept untrimmed. For
                    // example, "line:12: Modem" gives "12: Modem".
                    retVal = fileLine.Replace(key, "");
                    break;
                }
            }
            catch (Exception e)
            {
                Log.Error(this, "Fehler", e, nameof(Parse));
                return string.Empty;
            }

            return retVal;
        }

        public Tuple<bool, string> Save(Configuration configuration)
        {
            try
            {
                File.WriteAllLines(_configFullPathFileName, GetContent(configuration));
            }
            catch (System.Exception e)
            {
                Log.Error(this, "Fehler bei Speichern der Datei '" + _configFullPathFileName + "'", e, nameof(Save));
                // Item1 false signals failure, and Item2 carries a message that
                // TapiConfigurationView shows to the user.
                return new Tuple<bool, string>(false, "Fehler beim Speichern: " + e.Message);
            }

            return new Tuple<bool, string>(true, string.Empty);
        }

        private string[] GetContent(Configuration configuration)
        {
            // Active is written through bool.ToString as "True" or "False", the form ParseActive
            // reads back.
            return new[]
            {
                $"{KeyActivate}{configuration.Active}",
                $"{KeyLine}{configuration.TapiLine}"
            };
        }
    }
}
