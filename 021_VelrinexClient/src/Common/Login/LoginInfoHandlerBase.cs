namespace Velrinex.Client.Common.Login
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    #pragma warning disable CS1591
    /// <summary>
    /// Defines the base functionality for handlers of saved <see cref="LoginInfo"/> entries.</summary>
    public abstract class LoginInfoHandlerBase
    {
        #pragma warning restore CS1591

        private List<LoginInfo> _loginInfoList;
        private int _selectedIndex;

        public abstract void PersistData();

        public abstract List<LoginInfo> ReadData();

        /// <summary>Gets the list of <see cref="LoginInfo"/> that contains server addresses, ports, usernames, and database names.</summary>
        public virtual List<LoginInfo> LoginInfoList
        {
            get
            {
                return this._loginInfoList;
            }
            protected set
            {
                this._loginInfoList = value;
            }
        }

        /// <summary>Gets the displayed names of the specified <see cref="LoginInfoList"/>.</summary>
        public IEnumerable<string> LoginInfoDisplayedNames
        {
            get
            {
                // This is evaluated on each enumeration, and reading each name can store that
                // entry's default name.
                return this.LoginInfoList.Select((LoginInfo li) => li.LoginInfoDisplayedName);
            }
        }

        public virtual int SelectedIndex
        {
            get
            {
                return this._selectedIndex;
            }
            set
            {
                // There is no range check here; Selected returns null for any index outside the
                // list.
                _selectedIndex = value;
            }
        }

        /// <summary>Gets the currently selected <see cref="LoginInfo"/>, if any.</summary>
        public LoginInfo Selected
        {
            get
            {
                // An index of -1 or one at or past Count gives null rather than throwing.
                if ((this.SelectedIndex >= 0) && (this.SelectedIndex < this.LoginInfoList.Count))
                {
                    return this.LoginInfoList[this.SelectedIndex];
                }
                return null;
            }
        }

        /// <summary>Returns the instance of <see cref="LoginInfo"/> that matches the specified server address, port, and username, if any.</summary>
        /// <param name="serverAddress">The server address.</param>
        /// <param name="port">The port.</param>
        /// <param name="username">The username.</param>
        public LoginInfo GetEquivalent(string serverAddress, int port, string username)
        {
            // Matching is case-insensitive on address and user and exact on port, and the first
            // match wins. A null argument or a null address or user on an entry throws.
            return this.LoginInfoList.Where((e) => e.ServerAddress.ToLower() == serverAddress.ToLower() && e.Port == port && e.Username.ToLower() == username.ToLower()).FirstOrDefault();
        }

        /// <summary>Returns the instance of <see cref="LoginInfo"/> that matches the specified displayed name, if any.</summary>
        /// <param name="displayedName">The displayed name.</param>
        public LoginInfo GetByDisplayedName(string displayedName)
        {
            // The match is exact and case-sensitive, and the first match wins. Reading each name
            // can store that entry's default name.
            return this.LoginInfoList.FirstOrDefault(e => e.LoginInfoDisplayedName == displayedName);
        }
    }
}
