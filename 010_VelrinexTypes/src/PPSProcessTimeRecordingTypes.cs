/*
 * Holds the two GUID strings identifying setting-up time and net process time.
 */
namespace Velrinex.Types
{
    public static class PPSProcessTimeRecordingTypes
    {
        public const string SettingUpTime = "ce961d8f-5292-40b0-8e9c-0bfba8f0ee47";
        public const string NetProcessTime = "e36d52c5-bf65-44f2-861d-c0a6f2f3bfa9";
    }
}
