namespace Velrinex.Client.Common.Dashboard.Editor.Resources.SettingBar
{
    /// <summary>
    /// Texts of the message boxes the setting bars show (Properties/Resources.resx of the controls).
    /// </summary>
    internal static class DXMessageBoxResources
    {
        internal static string YouNeedToSaveYourReport => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("SettingBar_YouNeedToSaveYourReport");
    }
}
