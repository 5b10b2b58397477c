/*
 * Builds Google Search, Google News and Google Maps route URLs from user text, opens each with
 * Process.Start, and logs any failure there. The two search methods encode the query one character
 * at a time: letters and digits pass through, spaces become commas, and every other character goes
 * to EscapeChar, which may move the caller's loop index forward. The route method joins address
 * parts and escapes each whole address with Uri.EscapeDataString.
 */
using Velrinex.Client.Common.Logging;
using System;
using System.Diagnostics;
using System.Text;

namespace Velrinex.Client.Windows.Basics.Google
{
    /// <summary>
    /// Only static members are declared, so callers use the class without an instance.
    /// </summary>
    public abstract class Google
    {
        public static void SearchGoogle(string searchQuery)
        {
            string url;
            string searchOpinions;
            char c;
            string ziel = string.Empty;

            searchOpinions = searchQuery;
            // This loop runs outside the try, so a null query throws here and is not logged.
            for (int j = 0; j < searchOpinions.Length; j++)
            {
                c = searchOpinions[j];
                // char.IsLetterOrDigit covers all Unicode letters and digits, so a letter such as
                // 'ü' is appended unescaped.
                if (char.IsLetterOrDigit(c))
                {
                    ziel += c.ToString();
                }
                else if (c == ' ')
                {
                    ziel += ",";
                }
                else
                {
                    // j is passed by ref so that EscapeChar can step over the second half of a
                    // surrogate pair before the loop's j++ runs; for example, "C# 10" becomes
                    // "C%23,10".
                    ziel += EscapeChar(searchOpinions, ref j);
                }
            }

            url = "https://www.google.com/search?q=" + ziel;

            try
            {
                // Exceptions are logged and not rethrown, so the caller gets no signal that the
                // browser did not open.
                Process.Start(url);
            }
            catch (Exception ex)
            {
                Log.Error(typeof(Google), ex, "Google search could not be opened");
            }
        }

        public static void SearchGoogleNews(string searchQuery)
        {
            string query;
            string ziel;
            char c;
            string arg;

            ziel = string.Empty;
            query = searchQuery;
            // Uses the same character rules as SearchGoogle, and a null query also throws before the try.
            for (int i = 0; i < query.Length; i++)
            {
                c = query[i];
                if (char.IsLetterOrDigit(c))
                {
                    ziel += c.ToString();
                }
                else if (c == ' ')
                {
                    ziel += ",";
                }
                else
                {
                    ziel += EscapeChar(query, ref i);
                }
            }

            arg = "https://news.google.com/search?q=" + ziel;

            try
            {
                Process.Start(arg);
            }
            catch (Exception ex)
            {
                Log.Error(typeof(Google), ex, "Google News search could not be opened");
            }
        }

        private static string EscapeChar(string text, ref int index)
        {
            char c = text[index];
            // A character up to U+00FF becomes one %XX of its own value, e.g. '&' becomes %26.
            if (c <= '\u00FF')
            {
                return Uri.HexEscape(c);
            }

            // Only a valid high/low surrogate pair is taken as two chars; a lone surrogate counts
            // as one.
            int length = char.IsHighSurrogate(c) && index + 1 < text.Length && char.IsLowSurrogate(text[index + 1]) ? 2 : 1;
            string escaped = string.Empty;
            // Larger characters are written as their UTF-8 bytes, e.g. '€' (U+20AC) becomes
            // %E2%82%AC.
            foreach (byte b in Encoding.UTF8.GetBytes(text.Substring(index, length)))
            {
                escaped += "%" + b.ToString("X2");
            }

            // For a pair this adds 1, so the caller's increment lands after the low surrogate.
            index += length - 1;
            return escaped;
        }

        public static void SearchDestination(string startIsoCode, string pStartAnschrift, string pStartPlz, string pStartOrt, string zielIsoCode, string pZielAnschrift, string pZielPlz, string pZielOrt)
        {
            try
            {
                // The parts are joined in the order street, ISO code, postal code, city.
                // EscapeDataString turns spaces into %20 and encodes '/', so each address stays a
                // single path segment in the maps/dir URL.
                string startAnschrift = Uri.EscapeDataString(string.Concat(new string[]
                {
                    pStartAnschrift,
                    " ",
                    startIsoCode,
                    " ",
                    pStartPlz,
                    " ",
                    pStartOrt
                }));

                string zielAnschrift = Uri.EscapeDataString(string.Concat(new string[]
                {
                    pZielAnschrift,
                    " ",
                    zielIsoCode,
                    " ",
                    pZielPlz,
                    " ",
                    pZielOrt
                }));

                string address = string.Format("https://www.google.com/maps/dir/{0}/{1}", startAnschrift, zielAnschrift);

                Process.Start(address);
            }
            catch (Exception ex)
            {
                Log.Error(typeof(Google), ex, "Google Maps route could not be opened");
            }
        }
    }
}
