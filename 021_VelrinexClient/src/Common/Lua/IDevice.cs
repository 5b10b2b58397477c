/*
 * Device facts and actions exposed to Lua: connectivity, preferences, platform name and version,
 * language, form factor and orientation, and call, Skype and SMS abilities. It also offers URL,
 * call, mail and SMS launchers.
 */
namespace Velrinex.Client.Common.Lua;

public interface IDevice {
    ILuaTask GetLocationService(ILuaEngine luaEngine);

    bool IsOnline { get; }

    IUserPreferences Preferences { get; }

    string Platform { get; }

    int PlatformMajorVersion { get; }

    int PlatformMinorVersion { get; }

    string Language { get; }

    bool IsMobile { get; }

    bool IsPortrait { get; }

    bool IsPhoneIdiom { get; }

    bool CanMakeCalls { get; }

    bool CanSkype { get; }

    bool CanSendSms { get; }

    void OpenUrl(string url);

    void Call(string number);

    void Mail(string email);

    void Sms(string number);
}
