// Stand-in for a hidden call holder (see StringHolders.csproj): the print tables of part 007 call
// it; it sits in their namespace, so that it does not hide System.StringComparer elsewhere. It
// decodes nothing and does nothing; a call gives back the default value.
namespace Velrinex.DataBinding
{
    public static class StringComparer
    {
        public static readonly object pyn4R8oKsk = null;
        public static readonly object NMh4yoX1kT = null;

        public static bool yFdJ8mObn(string a, string b, object slot) => false;
    }
}
