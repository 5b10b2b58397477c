namespace Velrinex.Client.Windows.Basics.WindowContracts
{
    /// <summary>
    /// Marks the settings objects (background, window position) that LocalSettings.Save writes as
    /// one nested element serialized from the object instead of a plain value.
    /// </summary>
    public interface IBackgroundSettings
    {
    }
}
