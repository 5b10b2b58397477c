/*
 * Developer options that the settings manager reads from XML; the initializers give the values
 * used when no file or element supplies one.
 */
using System;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.Basics
{
    public class DevSettings
    {
        public bool ShowLocaStringIds
        {
            get;
            set;
        }

        public bool EnableDebugLanguage
        {
            get;
            set;
        }

        public bool UseHttps
        {
            get;
            set;
        } = true;

        public String DatabaseName
        {
            get;
            set;
        } = "demo4";
    }
}
