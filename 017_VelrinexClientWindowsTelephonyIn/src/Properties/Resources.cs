using System.Drawing;

namespace Velrinex.Client.Windows.TelephonyIntegration.Properties
{
    /// <summary>
    /// The tray icons of the telephony integration, embedded in the assembly beside this file.
    /// </summary>
    internal static class Resources
    {
        internal static Icon velrinex_signet => Load("velrinex_signet.ico");

        internal static Icon velrinex_signet_call_missed => Load("velrinex_signet_call_missed.ico");

        private static Icon Load(string name)
        {
            using var stream = typeof(Resources).Assembly.GetManifestResourceStream(typeof(Resources).Namespace + "." + name);
            return new Icon(stream);
        }
    }
}
