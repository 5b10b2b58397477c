/*
 * Holds fixed GUID strings for four language-and-region pairs, two German and two English, as
 * string constants.
 */
namespace Velrinex.Types
{
    public static class OldDefaultLanguageGuids
    {
        public const string German_Germany = "6fb35788-c1cd-4d9a-b4d7-a0190fdf1191";
        public const string German_Austria = "52bdb87c-7c2d-40d4-882f-5bd084b37e19";
        public const string English_USA = "f20967ed-f47f-48b9-beff-078d40c041e4";
        public const string English_Great_Britain = "0617ce2c-ac0e-4aa8-bab1-f8d8586f362d";
    }
}
