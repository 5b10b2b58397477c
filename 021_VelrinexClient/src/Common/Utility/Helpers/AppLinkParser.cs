/*
 * Converts between two link forms under one base address. The HTTP form carries connection, host,
 * port, view and id as query parameters. The app form is a path: base, an optional "connection@",
 * then "host:port/", an optional "editor/", then the id. ConvertHttpLinkToAppLink builds the path
 * from the query. ConvertAppLinkToHttpLink strips the base, splits the path apart and passes the
 * pieces to BuildHttpLink. Dictionary lookups with a fallback value and helpers that create or
 * configure an ObservableList sit alongside.
 */
using System;
using System.Web;

namespace Velrinex.Client.Common.Utility.Helpers
{
    public class AppLinkParser
    {
        #region Constructor
        public AppLinkParser() : base()
        {
        }
        #endregion

        public const string BaseURL = "https://applink.example";

        public static string ConvertHttpLinkToAppLink(string httpLink)
        {
            var uri = new Uri(httpLink);
            var parameters = HttpUtility.ParseQueryString(uri.Query);

            string appLink = BaseURL;

            // Only queries with three to five parameters are converted; any other count returns an
            // empty string. Names are not checked, so an absent host, port or id adds nothing to
            // the result.
            if (parameters.Count < 3 || parameters.Count > 5)
            {
                return string.Empty;
            }

            var connection = parameters["connection"];

            if (connection != null)
            {
                appLink = appLink + connection + "@";
            }

            // With "?host=h&port=1&view=editor&id=7" the result becomes base + "h:1/" and later
            // base + "h:1/editor/7".
            appLink = appLink + parameters["host"] + ":" + parameters["port"] + "/";

            var view = parameters["view"];

            if (string.Equals(view, "editor", StringComparison.OrdinalIgnoreCase))
            {
                appLink += "editor/";
            }
            else if (!string.IsNullOrEmpty(view) && !string.Equals(view, "none", StringComparison.OrdinalIgnoreCase))
            {
                // A view other than empty, "editor" or "none" rejects the whole link.
                return string.Empty;
            }

            appLink += parameters["id"];

            return appLink;
        }

        public static string ConvertAppLinkToHttpLink(string appLink)
        {
            var connection = string.Empty;

            // Every occurrence of the base is removed, not only a leading one.
            appLink = appLink.Replace(BaseURL, string.Empty, StringComparison.Ordinal);

            if (appLink.Contains("@"))
            {
                // Only the text before the first '@' and between the first and second '@' are
                // kept.
                var parts = appLink.Split('@');
                connection = parts[0];
                appLink = parts[1];
            }

            var segments = appLink.Split('/');
            var address = segments[0];
            var host = address.Split(':')[0];
            var port = address.Split(':')[1];
            // The second segment is either "editor" or the start of the id.
            var view = segments[1];
            var id = string.Empty;

            if (string.Equals(view, "editor", StringComparison.OrdinalIgnoreCase))
            {
                if (segments.Length >= 3)
                {
                    // Rejoining keeps ids that themselves contain '/' intact.
                    id = string.Join("/", segments, 2, segments.Length - 2);
                }
            }
            else if (segments.Length >= 2)
            {
                view = "none";
                // The id is everything after the first "host:port/" occurrence, including slashes.
                id = appLink.Replace(address + "/", string.Empty, StringComparison.Ordinal);
            }

            return BuildHttpLink(connection, host, port, view, id);
        }

        private static string BuildHttpLink(string connection, string host, string port, string view, string id)
        {
            if (string.IsNullOrEmpty(connection))
            {
                return string.Format("{0}?host={1}&port={2}&view={3}&id={4}", BaseURL, host, port, view, id);
            }

            return string.Format("{0}?connection={1}&host={2}&port={3}&view={4}&id={5}", BaseURL, connection, host, port, view, id);
        }
    }

    public static class CollectionHelpers
    {
        public static TValue TryFetchValueR<TKey, TValue>(
            this System.Collections.Generic.IReadOnlyDictionary<TKey, TValue> dictionary,
            TKey key,
            TValue defaultValue = default)
        {
            // Returns defaultValue when the key is absent.
            return dictionary.TryGetValue(key, out var value)
                 ? value
                 : defaultValue;
        }

        /// <summary>
        /// Value-type overload whose fallback is null unless a default is given, so absence stays
        /// distinguishable from a stored default.
        /// </summary>
        public static TValue? TryFetchValueR<TKey, TValue>(
            this System.Collections.Generic.IReadOnlyDictionary<TKey, TValue> dictionary,
            TKey key,
            TValue? defaultValue = default(TValue?))
            where TValue : struct
        {
            return dictionary.TryGetValue(key, out var value)
                 ? value
                 : defaultValue;
        }

        public static Velrinex.Client.Common.DatabaseObjectPresenter.WorkMenus.ObservableList<T> ToObservableList<T>(this System.Collections.Generic.IEnumerable<T> enumerable)
        {
            return new Velrinex.Client.Common.DatabaseObjectPresenter.WorkMenus.ObservableList<T>(enumerable);
        }

        public static Velrinex.Client.Common.DatabaseObjectPresenter.WorkMenus.ObservableList<T> WithItemsObserved<T>(this Velrinex.Client.Common.DatabaseObjectPresenter.WorkMenus.ObservableList<T> observableList, bool value)
        {
            // Sets the flag and returns the same list so calls can be chained after
            // ToObservableList.
            observableList.ObserveItems = value;
            return observableList;
        }
    }
}
