/*
 * Builds a fixed set of Language instances once, in the static constructor, and resolves names,
 * legacy names or culture codes against the SupportedLanguages list. Every lookup falls back to
 * DefaultLanguage when nothing matches. Languages created but left out of the list can only be
 * reached through their properties, never through the lookups. The one exception is Klingon, once
 * EnableDebugLanguage has added it. All state is static and shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Velrinex.Client.Common.Utils;

namespace Velrinex.Client.Common.Utils.Types
{
    public abstract class LanguageHelper
    {
        /// <summary>
        /// This is a public mutable field that starts as German. Reassigning it changes what every
        /// lookup returns when there is no match.
        /// </summary>
        public static Language DefaultLanguage;

        public static List<Language> SupportedLanguages { get; private set; }
        public static Language Dutch { get; private set; }
        public static Language English { get; private set; }
        public static Language French { get; private set; }
        public static Language EnglishUK { get; private set; }
        public static Language German { get; private set; }
        public static Language GermanGE { get; private set; }
        public static Language Hungarian { get; private set; }
        public static Language Russian { get; private set; }
        public static Language Polish { get; private set; }
        public static Language Klingon { get; private set; }
        public static Language Spanish { get; private set; }
        
        static LanguageHelper()
        {
            Dutch = new Language(new Guid("361B85DE-8BE2-4A04-9502-215E6A9E5B0D"), "Nederlands", "nl-NL", "Dutch", "nl-NL");
            English = new Language(new Guid("3FDAE607-768B-4023-9975-6E30C4A268D6"), "English", "en-US", "English", "en-US");
            // The chained assignment makes the German instance both the German property and the
            // default fallback.
            German = DefaultLanguage = new Language(new Guid("A512B8BA-FDCB-48C5-B297-8C7FD96F1E89"), "Deutsch", "de-AT", "German", "de-AT");
            French = new Language(new Guid("327EEBC1-6B81-4E0E-9FF4-444AD46C9BE0"), "français", "fr-FR", "French", "fr-FR");
            Hungarian = new Language(new Guid("D0A7CC19-0E5E-4FBE-8B65-3DBA4015E47D"), "magyar", "hu-HU", "Hungarian");
            Russian = new Language(new Guid("E742AD8F-A701-48FE-9065-32B65B6571B7"), "русский", "ru-RU", "Russian", "en-US");
            Spanish = new Language(new Guid("84105403-5708-421C-AA72-3C1DDE9642B9"), "español", "es-ES", "Spanish", "es-ES");
            Klingon = new Language(new Guid("125C321C-0E40-C370-9AEE-CD4C381A8052"), "tlhIngan Hol", "tlh-KL", "tlhIngan Hol");

            Polish = new Language(new Guid("9BC0948B-8784-4861-971B-9191C31A9CEA"), "polski", "pl-PL", "Polish");
            EnglishUK = new Language(new Guid("8D1C4DEF-D933-4A8E-A55D-2033CBD8966E"), "English (UK)", "en-GB", "en-GB", "en-US");
            GermanGE = new Language(new Guid("25BA5EF3-4B79-4DD0-8BFF-07ED6AFE1D1B"), "Deutsch (Deuschland)", "de-DE", "de-DE", "de-DE");

            // Only these five are searched at first, so French, Spanish, Russian, EnglishUK and
            // GermanGE never come back from a lookup.
            SupportedLanguages = new List<Language>
                {Dutch, English, German, Hungarian, Polish};
        }


        // ReSharper disable once InconsistentNaming
        public static Language GetLanguageByStringId(string id)
        {
            // Matching is case-insensitive through ToLower on both sides and checks Name or
            // LegacyName. The first match in list order wins. A null id throws, since ToLower is
            // called on it.
            Language l = SupportedLanguages.FirstOrDefault(l => l.Name.ToLower() == id.ToLower() || l.LegacyName.ToLower() == id.ToLower());
            return l ?? DefaultLanguage;
        }

        public static Language GetLanguageByCode(string id)
        {
            Language l = SupportedLanguages.FirstOrDefault(l => l.LanguageCode.ToLower() == id.ToLower());
            return l ?? DefaultLanguage;
        }
        
        public static Language GetLanguageFromCurrentCulture()
        {
            // The result depends on the calling thread's CultureInfo.CurrentCulture. A culture
            // whose name matches no listed LanguageCode yields DefaultLanguage.
            return GetLanguageByCode(CultureInfo.CurrentCulture.Name);
        }

        public static void EnableDebugLanguage()
        {
            // The Contains check keeps repeated calls from adding Klingon twice. Because the list
            // is shared, the change affects all later lookups.
            if (!SupportedLanguages.Contains(Klingon))
            {
                SupportedLanguages.Add(Klingon);
            }
        }

        public static bool IsDebugLanguage(Language lang)
        {
            return lang == Klingon;
        }
    }
}
