/*
 * Implements the preference store with no storage at all. Every getter returns its type's default
 * (false, 0 or null), and every setter discards its input. Exists reports false for any key, so a
 * value set through this object can never be read back.
 */
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Velrinex.Client.Common.Lua;

namespace Velrinex.Client.Windows.Lua
{
    public class DesktopUserPreferences : IUserPreferences
    {
        public bool GetBoolean(string key)
        {
            return false;
        }

        public double GetDouble(string key)
        {
            return 0;
        }

        public int GetInteger(string key)
        {
            return 0;
        }

        public string GetString(string key)
        {
           return null;
        }

        public void SetBoolean(string key, bool value)
        {
        }

        public void SetDouble(string key, double value)
        {
        }

        public void SetInteger(string key, int value)
        {
        }

        /// <summary>
        /// Answers false for every key, which matches getters that never have a stored value to
        /// return.
        /// </summary>
        public bool Exists(string key)
        {
            return false;
        }

        public void SetString(string key, string value)
        {
        }

        public Task SetSecret(string key, string value)
        {
            return null;
        }

        public Task<string> GetSecret(string key)
        {
            return null;
        }
    }
}
