/*
 * Helpers for TAPI lines: one builds a display key from permanent id, name and bearer modes, and
 * one accepts lines whose capabilities include the Speech or Voice bearer-mode flag.
 */
using JulMar.Atapi;

namespace Velrinex.Client.Windows.TelephonyIntegration
{
    internal static class TapiLineServices
    {
        public static string CreateKey(TapiLine line)
        {
            return line.PermanentId.ToString() + ": " + line.Name + " - " + line.Capabilities.BearerModes.ToString();
        }

        public static bool HasRequiredCapabilities(TapiLine line)
        {
            return IsSpeech(line) || IsVoice(line);
        }

        private static bool IsSpeech(TapiLine line)
        {
            // This is a flag test, so lines that also have other bearer modes still pass.
            return (line.Capabilities.BearerModes & BearerModes.Speech) == BearerModes.Speech;
        }

        private static bool IsVoice(TapiLine line)
        {
            return (line.Capabilities.BearerModes & BearerModes.Voice) == BearerModes.Voice;
        }
    }
}
