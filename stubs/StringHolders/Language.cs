// Stand-in for a hidden call holder (see StringHolders.csproj): callers write
// Language.Strings.obj60.Replace(Communication.strArr0[number]). It decodes nothing: Replace hands
// back what it was given.
// Its callers in the server connector import its namespace.
namespace StringHolders
{
    public static class Language
    {
        public static class Strings
        {
            public static readonly Holder obj60 = new Holder();
        }

        public sealed class Holder
        {
            public string Replace(string text) => text;
        }
    }
}
