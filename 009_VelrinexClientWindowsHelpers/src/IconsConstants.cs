namespace Velrinex.Client.Windows.Helpers
{
    /// <summary>
    /// Icon settings shared by the client. The login sets PathIconsEnabled, after which the icon set
    /// formats draw vector icons instead of the packaged bitmaps.
    /// </summary>
    public static class IconsConstants
    {
        public static bool PathIconsEnabled { get; set; }
    }
}
