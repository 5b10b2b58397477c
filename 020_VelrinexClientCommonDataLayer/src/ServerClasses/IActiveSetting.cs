/*
 * Pairs a setting name with its type, as IServerConnector.GetActiveSettingName returns it.
 */
namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    public interface IActiveSetting
    {
        EnumActiveSettingTypeBase Type { get; set; }
        string Name { get; set; }
    }
}
