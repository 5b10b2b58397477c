/*
 * Lazily creates one shared manager that loads developer options from an XML file under the
 * application's base directory and can write them back. The first read of Settings deserializes
 * the file, or falls back to defaults when the file is absent, and caches the result. Later reads
 * and Persist use that cached instance.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.Basics
{
    public class DevSettingsManager
    {
        private static DevSettingsManager mInstance;
        private DevSettings mSettings;

        public static DevSettingsManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new DevSettingsManager();
                }
                return mInstance;
            }
        }

        public DevSettings Settings
        {
            get
            {
                if (mSettings == null)
                {
                    mSettings = ReadSettings();
                }
                return mSettings;
            }
        }

        /// <summary>
        /// Serializes the cached object, so Settings must have been read once for it to hold the
        /// loaded or edited values; the existing file is overwritten.
        /// </summary>
        public void Persist()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(DevSettings));
            using (StreamWriter writer = new StreamWriter(FilePath))
            {
                serializer.Serialize(writer, mSettings);
            }
        }

        private String Location
        {
            get
            {
                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        private String FilePath
        {
            get
            {
                // BaseDirectory normally ends with a separator, so C:\App\ gives
                // C:\App\DEV/DevSettings.xml; the DEV folder is not created here.
                return Location + @"DEV/DevSettings.xml";
            }
        }

        private DevSettings ReadSettings()
        {
            if (File.Exists(FilePath))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(DevSettings));
                StreamReader reader = new StreamReader(FilePath);
                try
                {
                    return serializer.Deserialize(reader) as DevSettings;
                }
                finally
                {
                    // The finally closes the file even when deserialization throws, so a malformed
                    // file is not left open.
                    if (reader != null)
                    {
                        reader.Close();
                    }
                }
            }
            else
            {
                return new DevSettings();
            }
        }
    }
}
