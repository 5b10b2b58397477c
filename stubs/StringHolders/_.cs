// Stand-in for a hidden string holder (see StringHolders.csproj): decodes nothing, each lookup
// returns the number in its name as text. It sits in the namespace of its only caller, so
// that a type named _ hides no discard elsewhere.
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout.Base
{
    public static class _
    {
        public static string _21() => "21";

        public static string _22() => "22";

        public static string _23() => "23";

        public static string _24() => "24";

        public static string _25() => "25";

        public static string _26() => "26";

        public static string _27() => "27";

        public static string _28() => "28";

        public static string _29() => "29";

        public static string _30() => "30";

        public static string _31() => "31";
    }
}
