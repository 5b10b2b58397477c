namespace Velrinex.Client.Windows.Controls.Properties
{
    /// <summary>
    /// The texts of the controls (Resources.resx beside this file).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("Velrinex.Client.Windows.Controls.Properties.Resources", typeof(Resources).Assembly);

        internal static string DiscardChangesCaption => ResourceManager.GetString("DiscardChangesCaption");
        internal static string DiscardChangesText => ResourceManager.GetString("DiscardChangesText");
        internal static string ErrorCaption => ResourceManager.GetString("ErrorCaption");
        internal static string tx_curr_proc => ResourceManager.GetString("tx_curr_proc");
        internal static string tx_duplicate_resolving => ResourceManager.GetString("tx_duplicate_resolving");
        internal static string UnavailableDomainsText => ResourceManager.GetString("UnavailableDomainsText");
        internal static string UserMappingLoadErrorText => ResourceManager.GetString("UserMappingLoadErrorText");
        internal static string UserMappingSavedCaption => ResourceManager.GetString("UserMappingSavedCaption");
        internal static string UserMappingSavedText => ResourceManager.GetString("UserMappingSavedText");
        internal static string UserMappingSaveErrorText => ResourceManager.GetString("UserMappingSaveErrorText");
        internal static string Tile_WriteToDatabase_Dialog_Nachricht_ConfirmChange => ResourceManager.GetString("Tile_WriteToDatabase_Dialog_Nachricht_ConfirmChange");
        internal static string Tile_WriteToDatabase_Dialog_Nachricht_NameMissing => ResourceManager.GetString("Tile_WriteToDatabase_Dialog_Nachricht_NameMissing");
    }
}
