// Stand-in for the user rights service (not a hidden holder; it shares this project with the other
// licence and rights stand-ins), asked by the dashboard editor: the product's rights service stands
// nowhere in this build, so this stand-in ALWAYS REFUSES (no user holds any right). The buttons
// gated by it (new variable, new tile, new dashboard, create report, save) stay hidden.
namespace Velrinex.Client.Common.Dashboard
{
    /// <summary>
    /// The rights of the current user, asked by name (e.g. "Dashboard.NewTile").
    /// </summary>
    public static class UserRights
    {
        /// <summary>
        /// Always false: no right is granted by this stand-in.
        /// </summary>
        public static bool HasRight(string right)
        {
            return false;
        }
    }
}
