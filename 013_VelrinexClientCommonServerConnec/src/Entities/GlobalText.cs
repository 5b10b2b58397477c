/*
 * Stores localized texts by key, and each key holds a list of entries for different language
 * identifiers. AddText appends an entry, and GetText looks up a key and falls back through a fixed
 * order of languages when the requested one is missing.
 */
using System.Collections.Generic;
using Velrinex.Client.Common.Utils.Types;

namespace Velrinex.Client.Common.ServerConnector.Entities
{

    public class GlobalText
    {
        private string languageGuid;

        public string LanguageGUID
        {
            get { return languageGuid; }
            set { languageGuid = value;}
        }

        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string text;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }
    }

    public class GlobalTexts : Dictionary<string, List<GlobalText>>
    {
        /// <summary>
        /// An existing entry in the same language is not checked, so a repeated language adds a
        /// second entry. GetText never returns that second entry, because Find stops at the first
        /// match.
        /// </summary>
        public void AddText(string langId, string key, string text)
        {
            if (!TryGetValue(key, out var list))
            {
                list = new List<GlobalText>();
                Add(key, list);
            }
            list.Add(new GlobalText { LanguageGUID = langId, Name = key, Text = text });
        }

        /// <summary>
        /// Tries the requested language, then German, then GermanGE, then English, and returns the
        /// first match's text. An unknown key returns the key itself with found set to false. A
        /// known key with none of these languages returns null, also with found set to false.
        /// </summary>
        public string GetText(string languageGuid, string key, out bool found)
        {
            List<GlobalText> rs;
            GlobalText x;
            if (!TryGetValue(key, out rs))
            {
                found = false;
                return key;
            }
            x = rs.Find(rs => rs.LanguageGUID == languageGuid);

            if (x == null)
            {
                x = rs.Find(rs => rs.LanguageGUID == LanguageHelper.German.ServerID.ToString());
                if (x == null)
                {
                    x = rs.Find(rs => rs.LanguageGUID == LanguageHelper.GermanGE.ServerID.ToString());

                    if (x == null)
                        x = rs.Find(rs => rs.LanguageGUID == LanguageHelper.English.ServerID.ToString());
                }
            }

            found = x != null;
            return found ? x.Text : null;
        }
    }
}
