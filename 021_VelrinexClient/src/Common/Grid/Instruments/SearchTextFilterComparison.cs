/*
 * Builds a full-text filter comparison whose text is the search words joined by OR, each word
 * wrapped in the "%" wildcards that the database object's full-text search type calls for. The
 * constructor looks up that type by object name through the current server connector.
 * GetFilterTextWithDummy then splits the text on spaces, keeps quoted words whole and rewrites the
 * others.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;

namespace Velrinex.Client.Common.Grid.Instruments
{
    public class SearchTextFilterComparison : cFilterComparison
    {
        /// <summary>
        /// Resolved on every access, so each lookup uses whichever connector is current at call
        /// time.
        /// </summary>
        public static IServerConnector Connector => ServerConnector.ServerConnector.CurrentConnector;

        /// <summary>
        /// A full-text comparison of the search text, with the wildcards of the object's full-text
        /// search type.
        /// </summary>
        public SearchTextFilterComparison(string searchText, string databaseObjectName)
            : base(string.Empty, Velrinex.Types.eFieldComparison.FullText, GetFilterTextWithDummyForObject(databaseObjectName, searchText))
        {
        }

        public static string GetFilterTextWithDummyForObject(string databaseObjectName, string filtertext)
        {
            var i = Connector.GetDatabaseObjectFulltextSearchType(databaseObjectName);
            return GetFilterTextWithDummy(i, filtertext);
        }

        public static string GetFilterTextWithDummy(string fulltextSearchType, string filtertext)
        {
            filtertext = string.IsNullOrEmpty(filtertext) ? string.Empty : filtertext;

            var resultStringList = new List<string>();
            var splitStrings = filtertext.Split(' ');

            string preFix = string.Empty, suffix = string.Empty;

            // A type not listed here leaves prefix and suffix empty, the same as QUICK.
            if (fulltextSearchType.Equals("QUICK"))
            {
                // no wildcards
            }
            else if (fulltextSearchType.Equals("SERVER"))
            {
                suffix = "%";
            }
            else if (fulltextSearchType.Equals("TEXTSEARCH"))
            {
                preFix = "%";
            }
            else if (fulltextSearchType.Equals("CONTAINS"))
            {
                preFix = "%";
                suffix = "%";
            }

            foreach (var s in splitStrings.Where(x => x.Trim().Length > 0))
            {
                // A quoted word goes through whole, quotes included; a lone "'" also passes, since
                // it both starts and ends with a quote.
                if (s.StartsWith("'") && s.EndsWith("'"))
                {
                    resultStringList.Add(s);
                    continue;
                }

                // The whitespace filter above guarantees at least one non-space character, so both
                // substrings are in range.
                var first = s.Substring(0, 1);
                var last = s.Substring(s.Length - 1, 1);

                // Wildcards the user typed take precedence over the type. For example, "%ab-cd%"
                // yields "%ab%" and "%cd%", because \w+ splits on non-word characters.
                if (first.Equals("%") && last.Equals("%"))
                {
                    resultStringList.AddRange(Regex.Matches(s, "(\\w+)").Cast<Match>()
                        .Where(x => x.Value.Length > 0)
                        .Select(x => $"%{x.Value}%"));
                }
                else if (last.Equals("%"))
                {
                    resultStringList.AddRange(Regex.Matches(s, "(\\w+)").Cast<Match>()
                        .Where(x => x.Value.Length > 0)
                        .Select(x => $"{preFix}{x.Value}%"));
                }
                else if (first.Equals("%"))
                {
                    resultStringList.AddRange(Regex.Matches(s, "(\\w+)").Cast<Match>()
                        .Where(x => x.Value.Length > 0)
                        .Select(x => $"%{x.Value}{suffix}"));
                }
                else
                {
                    foreach (Match match in Regex.Matches(s, "(\\w+)").Cast<Match>().Where(x => x.Value.Length > 0))
                    {
                        // Numbers skip wildcards: under SERVER, "42" stays "42" but "abc" becomes
                        // "abc%".
                        if (double.TryParse(match.Value, out _))
                            resultStringList.Add(match.Value);
                        else
                            resultStringList.Add($"{preFix}{match.Value}{suffix}");
                    }
                }
            }

            // The empty seed makes the result begin with " OR ": under QUICK, "a b" gives " OR a
            // OR b", and empty input gives an empty string.
            return resultStringList.Aggregate(string.Empty, (current, s) => $"{current} OR {s}");
        }
    }
}
