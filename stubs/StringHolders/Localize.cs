// Stand-in for a hidden string holder (see StringHolders.csproj): the dashboard's string
// extensions read Localize.kNNN, where the number picks a hidden text. It decodes nothing and
// returns the number as text. It sits in the namespace its caller names.
namespace Velrinex.Client.Controls.Dashboard.Properties
{
    public static class Localize
    {
        public static string k106 => "106";

        public static string k107 => "107";
    }
}
