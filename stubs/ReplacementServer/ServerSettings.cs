// Stand-in for the application server (see README.md): the settings read from appsettings.json.
using System;

namespace ReplacementServer
{
    public class ServerSettings
    {
        /// <summary>
        /// Feature bits the server reports as supported (numbers of the client's Features enum).
        /// </summary>
        public int[] Features { get; set; } = new int[0];

        public int[] LockedFeatures { get; set; } = new int[0];

        public UserSetting[] Users { get; set; } = new UserSetting[0];
    }

    public class UserSetting
    {
        public Guid Id { get; set; }

        public string Username { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        public string FirstName { get; set; } = string.Empty;

        public string LastName { get; set; } = string.Empty;

        public string[] Groups { get; set; } = new string[0];

        /// <summary>
        /// The password has to be changed before the user can sign in.
        /// </summary>
        public bool PasswordExpired { get; set; }
    }
}
