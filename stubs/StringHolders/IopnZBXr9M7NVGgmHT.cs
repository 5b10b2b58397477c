// Stand-in for a hidden string table (see StringHolders.csproj): decodes nothing, each lookup
// returns the number it was given as text.
using System.Globalization;

namespace Gd0kbWx9GqqDF3aiR9
{
    public static class IopnZBXr9M7NVGgmHT
    {
        public static string CPUjQTU8f1(int id) => id.ToString(CultureInfo.InvariantCulture);
    }
}
