// Stand-in for a hidden string table (see StringHolders.csproj): decodes nothing, each lookup
// returns the number it was given as text. It sits in the namespace of its only caller (the number
// box of part 030), as a type named StringTable at the top level would clash with the namespace
// StringTable of StringTable.AKey.
using System.Globalization;

namespace Velrinex.Client.Windows.ControlsV2.TextBox
{
    public static class StringTable
    {
        public static readonly object NXRHeW21r = new object();

        public static string c4xlrLdQk(int id, object table) => id.ToString(CultureInfo.InvariantCulture);
    }
}
