// Stand-in for a hidden call holder (see StringHolders.csproj): DrawingImageHelpers calls
// ex.Format(format, count, [flag,] number), where the number picks a hidden call. It decodes
// nothing and does nothing. It sits in the namespace of its only caller.
namespace Velrinex.Client.Windows.Helpers
{
    public static class QuickIconSetFormatCalls
    {
        public static void Format(this object target, object format, int count, int slot)
        {
        }

        public static void Format(this object target, object format, int count, bool flag, int slot)
        {
        }
    }
}
