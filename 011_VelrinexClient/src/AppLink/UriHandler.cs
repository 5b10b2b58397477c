/*
 * Recognizes app-link URIs whose scheme matches a resource string and parses them into a
 * VelrinexUri. HandleUri validates with IsUri, strips the scheme with RemoveUriScheme and keeps
 * the rest in shared static state until ClearAppLink empties it. CreateVelrinexUriFromAppLink
 * first removes any client part before '@'. It then reads the server address and fills either an
 * element id or navigation segments from the remainder.
 */
namespace Velrinex.Client.AppLink
{
    using System;
    using System.Linq;
    using System.Net;

    public abstract class UriHandler
    {
        /// <summary>
        /// Loaded once at type initialization; IsUri compares it ignoring case, while
        /// RemoveUriScheme's Contains check is case-sensitive.
        /// </summary>
        private static string uriScheme = StringResources.Get(836);

        private static string uriFromAppLink;

        public static string UriFromAppLink
        {
            get
            {
                return uriFromAppLink;
            }
            private set
            {
                uriFromAppLink = value;
            }
        }

        /// <summary>
        /// Throws unless arg parses as an absolute URI with the app scheme; on success the previous
        /// stored link is overwritten.
        /// </summary>
        public static void HandleUri(string arg)
        {
            if (!IsUri(arg))
            {
                throw new Exception(StringResources.Get(13160));
            }
            UriFromAppLink = RemoveUriScheme(arg);
        }

        public static string RemoveUriScheme(string arg)
        {
            string schemePrefix = string.Concat(uriScheme, StringResources.Get(13204));
            if (arg.Contains(schemePrefix))
            {
                string e = arg;
                // Starts right after the first occurrence of the prefix; trailing slashes are
                // trimmed, so a remainder "a/b//" yields "a/b".
                int i = arg.IndexOf(schemePrefix) + schemePrefix.Length;
                return e.Substring(i, e.Length - i).TrimEnd('/');
            }
            // An input without the prefix gives an empty string rather than null.
            return string.Empty;
        }

        public static VelrinexUri CreateVelrinexUriFromAppLink(string appLink)
        {
            VelrinexUri e;
            e = new VelrinexUri();
            // The client part is removed first so that the '/' segment indexes used by
            // IsElementUri and GetPathSegments count from after the '@'.
            if (IsUriWithClientSpecification(appLink))
            {
                e.ClientGUID = GetClient(appLink);
                appLink = RemoveClient(appLink);
            }

            if (IsUriWithServerSpecification(appLink))
            {
                e.ServerAddress = GetServerWithPort(appLink);
            }

            // Exactly one of ElementId or NavPoints is set.
            if (IsElementUri(appLink))
            {
                e.ElementId = GetElementId(appLink);
            }
            else
            {
                e.NavPoints = GetPathSegments(appLink);
            }

            return e;
        }

        private static string GetElementId(string e)
        {
            // Takes the third '/'-separated segment, so "h:1/x/id" gives "id"; fewer than three
            // segments give an empty string.
            if (e.Split('/', StringSplitOptions.None).Length >= 3)
            {
                return e.Split('/', StringSplitOptions.None)[2];
            }
            return string.Empty;
        }

        private static string GetClient(string e)
        {
            // Without '@' the whole string is returned.
            return e.Split('@', StringSplitOptions.None)[0];
        }

        private static string RemoveClient(string e)
        {
            // With no '@', IndexOf gives -1 and Remove(0, 0) returns the string unchanged.
            int o = e.IndexOf('@');
            return e.Remove(0, o + 1);
        }

        public static void ClearAppLink()
        {
            UriFromAppLink = string.Empty;
        }

        private static string[] GetPathSegments(string e)
        {
            if (e.Contains(StringResources.Get(13214)))
            {
                // When a ':' is present, the first segment is dropped, so "h:1/a/b" gives ["a",
                // "b"].
                if (e.Contains(':'))
                {
                    return e.Split('/', StringSplitOptions.None).Skip(1).ToArray();
                }
                return e.Split('/', StringSplitOptions.None);
            }
            return new string[] { e };
        }

        public static string GetServerWithPort(string arg)
        {
            if (IsUriWithClientSpecification(arg))
            {
                arg = RemoveClient(arg);
            }

            // Returns the text before the first '/', or the whole argument when the resource
            // string is absent.
            if (arg.Contains(StringResources.Get(13214)))
            {
                return arg.Split('/', StringSplitOptions.None)[0];
            }
            return arg;
        }

        private static bool IsElementUri(string e)
        {
            if (e.Split('/', StringSplitOptions.None).Length >= 2)
            {
                return string.Equals(e.Split('/', StringSplitOptions.None)[1], StringResources.Get(13220));
            }
            return false;
        }

        public static bool IsUriWithClientSpecification(string arg)
        {
            return arg.Contains(StringResources.Get(13244));
        }

        public static bool IsUriWithServerSpecification(string arg)
        {
            int i = arg.IndexOf(StringResources.Get(8506));
            if (i != -1)
            {
                // Only the character right after the marker's start index decides, and it must be
                // a digit.
                if (char.IsDigit(arg[i + 1]))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        public static bool IsUri(string arg)
        {
            Uri uri;
            if (Uri.TryCreate(arg, UriKind.Absolute, out uri))
            {
                return string.Equals(uri.Scheme, uriScheme, StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        public static bool IsIpMatchesWithHost(string ip, string server)
        {
            IPAddress[] array;
            // Resolves the name through DNS, which blocks and throws if resolution fails.
            array = Dns.GetHostAddresses(server);
            for (int i = 0; i < array.Length; i++)
            {
                // Textual, case-sensitive comparison, so ip must be in the same format
                // IPAddress.ToString produces.
                if (string.Equals(array[i].ToString(), ip))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsIP(string host)
        {
            IPAddress address;
            // Only the parse success matters; the parsed address is discarded.
            return IPAddress.TryParse(host, out address);
        }
    }
}
