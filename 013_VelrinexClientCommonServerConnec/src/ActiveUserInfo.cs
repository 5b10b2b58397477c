/*
 * Holds the profile of one user as settable properties: identifiers for the active client, client
 * group, location and purchase and sales units, name parts, contact numbers and addresses, Google
 * account fields, and a list of strings for search database objects. It implements
 * IActiveUserInfo, so callers typed against that interface can fill and read it. Most properties
 * pass values straight to and from private fields without checks; Department, Initials and
 * EMailLock are auto-properties, FullName is computed on each read from the name fields, and
 * SearchDatabaseObjects exposes one list that lives as long as the instance.
 */
namespace Velrinex.Client.Common.ServerConnector
{
    using System.Collections.Generic;
    using System.Linq;
    using Velrinex.Client.Common.DataLayer.ServerClasses;

    public class ActiveUserInfo : IActiveUserInfo
    {
        /// <summary>
        /// The five Active* values are independent strings, each null until set; nothing here
        /// checks that a location or unit belongs to the active client or group.
        /// </summary>
        private string _activeClient = default(string);
        private string _activeClientGroup = default(string);
        private string _activeLocation = default(string);
        private string _activePurchaseUnit = default(string);
        private string _activeSalesUnit = default(string);
        private string _dialExtension = default(string);
        private string _eMail = default(string);
        private string _employeePosition = default(string);
        private string _fax = default(string);
        private string _firstName = default(string);
        /// <summary>
        /// Typed as object, so it can hold any value or null and gives readers no compile-time
        /// type; code reading GoogleLastReplication has to test the runtime type before casting.
        /// </summary>
        private object _googleLastReplication = default(object);
        private string _googlePassword = default(string);
        private string _googleUsername = default(string);
        private string _gUID = default(string);
        private string _language = default(string);
        private string _lastName = default(string);
        private string _mobilePhone = default(string);
        private string _phone = default(string);
        /// <summary>
        /// Created once per instance and never replaced, so it is empty rather than null from the
        /// start, and every caller of SearchDatabaseObjects gets this same list; additions or
        /// removals by one caller are seen by all others.
        /// </summary>
        private readonly System.Collections.Generic.List<string> _searchDBObjects = new List<string>();
        private string _skypeID = default(string);
        private string _title = default(string);
        private string _titleSuffix = default(string);

        public string ActiveClient
        {
            get
            {
                return this._activeClient;
            }

            set
            {
                this._activeClient = value;
            }
        }

        public string ActiveClientGroup
        {
            get
            {
                return this._activeClientGroup;
            }

            set
            {
                this._activeClientGroup = value;
            }
        }

        public string ActiveLocation
        {
            get
            {
                return this._activeLocation;
            }

            set
            {
                this._activeLocation = value;
            }
        }

        public string ActivePurchaseUnit
        {
            get
            {
                return this._activePurchaseUnit;
            }

            set
            {
                this._activePurchaseUnit = value;
            }
        }

        public string ActiveSalesUnit
        {
            get
            {
                return this._activeSalesUnit;
            }

            set
            {
                this._activeSalesUnit = value;
            }
        }

        public string DialExtension
        {
            get
            {
                return this._dialExtension;
            }

            set
            {
                this._dialExtension = value;
            }
        }

        public string EMail
        {
            get
            {
                return this._eMail;
            }

            set
            {
                this._eMail = value;
            }
        }

        public string EmployeePosition
        {
            get
            {
                return this._employeePosition;
            }

            set
            {
                this._employeePosition = value;
            }
        }

        /// <summary>
        /// Auto-properties with compiler-generated backing fields; like the other strings they are
        /// null until assigned.
        /// </summary>
        public string Department { get; set; }

        public string Initials { get; set; }

        /// <summary>
        /// First and last name joined by a space; an empty part leaves no extra space.
        /// </summary>
        public string FullName
        {
            get
            {
                // Recomputed on every read from the fields, so later FirstName or LastName changes
                // show at once; e.g. "X" and null gives "X", "X" and "Y" gives "X Y", and two null
                // or empty parts give an empty string, never null. A whitespace-only part is not
                // filtered, so "X" and " " gives "X  " with both spaces kept.
                return string.Join(" ", new[] { this._firstName, this._lastName }.Where(part => !string.IsNullOrEmpty(part)));
            }
        }

        public string Fax
        {
            get
            {
                return this._fax;
            }

            set
            {
                this._fax = value;
            }
        }

        public string FirstName
        {
            get
            {
                return this._firstName;
            }

            set
            {
                this._firstName = value;
            }
        }

        public object GoogleLastReplication
        {
            get
            {
                return this._googleLastReplication;
            }

            set
            {
                this._googleLastReplication = value;
            }
        }

        public string GooglePassword
        {
            get
            {
                return this._googlePassword;
            }

            set
            {
                this._googlePassword = value;
            }
        }

        public string GoogleUsername
        {
            get
            {
                return this._googleUsername;
            }

            set
            {
                this._googleUsername = value;
            }
        }

        /// <summary>
        /// A plain string, so no GUID format is checked; any text, including empty, is accepted.
        /// </summary>
        public string GUID
        {
            get
            {
                return this._gUID;
            }

            set
            {
                this._gUID = value;
            }
        }

        public string Language
        {
            get
            {
                return this._language;
            }

            set
            {
                this._language = value;
            }
        }

        public string LastName
        {
            get
            {
                return this._lastName;
            }

            set
            {
                this._lastName = value;
            }
        }

        public string MobilePhone
        {
            get
            {
                return this._mobilePhone;
            }

            set
            {
                this._mobilePhone = value;
            }
        }

        public string Phone
        {
            get
            {
                return this._phone;
            }

            set
            {
                this._phone = value;
            }
        }

        /// <summary>
        /// Getter only: the list reference cannot be swapped from outside, but its contents can be
        /// changed freely through the returned List.
        /// </summary>
        public List<string> SearchDatabaseObjects
        {
            get
            {
                return this._searchDBObjects;
            }
        }

        public string SkypeID
        {
            get
            {
                return this._skypeID;
            }

            set
            {
                this._skypeID = value;
            }
        }

        public string Title
        {
            get
            {
                return this._title;
            }

            set
            {
                this._title = value;
            }
        }

        public string TitleSuffix
        {
            get
            {
                return this._titleSuffix;
            }

            set
            {
                this._titleSuffix = value;
            }
        }

        /// <summary>
        /// The user's e-mail lock; no server reply of this version sets it, so it stays false.
        /// </summary>
        public bool EMailLock { get; set; }
    }
}
