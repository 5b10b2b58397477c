/*
 * Language names kept as constants; the region-specific members are marked obsolete and carry the
 * same text as the plain language member.
 */
namespace Velrinex.Types
{
    public static class cDefaultLanguages
    {
        /// <summary>
        /// Obsolete members still compile, with a warning only.
        /// </summary>
        [System.Obsolete]
        public const string German_Germany = "German";
        [System.Obsolete]
        public const string German_Austria = "German";
        public const string German = "German";
        [System.Obsolete]
        public const string English_USA = "English";
        [System.Obsolete]
        public const string English_Great_Britain = "English";
        public const string English = "English";
        [System.Obsolete]
        public const string Russian_Russia = "Russian";
        public const string Russian = "Russian";
    }
}
