using System.Globalization;
using Velrinex.Client.Common.App;

namespace Velrinex.Client
{
    /// <summary>
    /// The program's shared entry points, seen from every part of the client (namespace
    /// Velrinex.Client). Members that later parts call join it here, in files of their own.
    /// </summary>
    public static partial class Program
    {
        /// <summary>
        /// Returns the text in the user's language, filled with the given values ({0}, {1} ...).
        /// </summary>
        public static string Localized(string text, params object[] args)
        {
            var localized = App.Instance.GetServerLocalizedText(text);
            return args.Length == 0 ? localized : string.Format(CultureInfo.CurrentCulture, localized, args);
        }
    }
}
