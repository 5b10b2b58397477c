/*
 * Reports desktop device capabilities to the Lua layer, where most members return fixed values or
 * do nothing. IsMobile reads a registry setting, and CanMakeCalls follows it. Language comes from
 * the current culture, and GetLocationService builds a LocationService on a thread-pool task and
 * wraps it as a Lua task for the given engine. The constructor creates the preferences object
 * once, and Preferences returns that same instance on every access.
 */
using Microsoft.Win32;
using Velrinex.Client.Windows.Controls.Lua;
using Velrinex.Client.Windows.Lua;

namespace Velrinex.Client.Common.Lua.Desktop
{
    public class DesktopDevice : IDevice
    {
        /// <summary>
        /// Set only in the constructor, to a DesktopUserPreferences that keeps no values.
        /// </summary>
        private readonly IUserPreferences preferences;

        public static bool IsIOS7
        {
            get { return false; }
        }

        public void Call(string number)
        {
        }

        public bool CanMakeCalls
        {
            // Calls are reported as possible only when the registry value read by IsMobile equals
            // 1.
            get { return IsMobile; }
        }

        public bool CanSendSms
        {
            get { return false; }
        }

        public bool CanSkype
        {
            get { return false; }
        }

        public bool IsMobile
        {
            get
            {
                // GetValue returns null when the key is missing and returns the supplied default 0
                // when only the value name is missing, so both cases end as false.
                object value = Registry.GetValue("REGISTRY_KEY_PLACEHOLDER", "REGISTRY_VALUE_PLACEHOLDER", 0);
                if (value != null)
                {
                    // The unboxing cast needs the stored value to be a 32-bit integer; a string or
                    // other stored type makes it throw InvalidCastException.
                    return (int)value == 1;
                }

                return false;
            }
        }

        public ILuaTask GetLocationService(ILuaEngine luaEngine)
        {
            // The LocationService constructor runs on the thread pool; the engine is converted
            // with as, so an ILuaEngine of another type is passed on as null.
            return Velrinex.Client.Windows.Controls.Lua.LuaTask
                .RunAsLuaTask <LocationService>(
                    System.Threading.Tasks.Task.Run(() => new LocationService(luaEngine)), luaEngine as Windows.Controls.Lua.LuaEngine);
        }

        public bool IsOnline
        {
            get { return true; }
        }

        public bool IsPhoneIdiom
        {
            get { return false; }
        }

        public bool IsPortrait
        {
            get { return false; }
        }

        public string Language
        {
            get
            {
                // Gives the two-letter code of the current thread's culture, for example en for
                // en-US.
                return System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            }
        }

        public void Mail(string email)
        {
        }

        public void OpenUrl(string url)
        {
        }

        public string Platform
        {
            get
            {
                return "Windows";
            }
        }

        public int PlatformMajorVersion
        {
            get { return 0; }
        }

        public int PlatformMinorVersion
        {
            get { return 0; }
        }

        public Velrinex.Client.Common.Lua.IUserPreferences Preferences
        {
            get { return preferences; }
        }

        public void Sms(string number)
        {
        }

        public DesktopDevice():base()
        {
            preferences = new DesktopUserPreferences();
        }
    }
}
