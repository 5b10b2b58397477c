// Stand-in for a hidden string table (see StringHolders.csproj): Communication.strArr0[number]
// decodes nothing and returns the number it was given as text; a constant of cProperties gives back
// its own name.
// Its callers in the server connector import its namespace.
using System.Globalization;

namespace StringHolders
{
    public static class Communication
    {
        public static class cProperties
        {
            public const string MarkerTranslateText = nameof(MarkerTranslateText);
        }

        public static readonly Table strArr0 = new Table();

        public sealed class Table
        {
            public string this[int id] => id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
