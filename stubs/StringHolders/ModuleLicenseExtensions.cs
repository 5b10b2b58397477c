// Stand-in for the licence server's module reservation (not a hidden holder; it shares this project
// with the other licence and rights stand-ins): the product's licence service stands nowhere
// in this build, so this stand-in ALWAYS REFUSES (no licence of any module can be reserved). The edit
// icons gated by it stay collapsed.
namespace Velrinex.Client.Controls.Dashboard
{
    /// <summary>
    /// Reserves a licence of the module named by its file (e.g. "flx_explorer.xml").
    /// </summary>
    public static class ModuleLicenseExtensions
    {
        /// <summary>
        /// Always false: no module licence is granted by this stand-in.
        /// </summary>
        public static bool Reserve(this string module)
        {
            return false;
        }
    }
}
