/*
 * Holds one client's record as plain settable properties, covering company, address and contact
 * fields alongside server, port, SSL flag, user name and password, and builds a one-line address
 * text from the address fields. It implements IActiveClientInfo, so code typed against that
 * interface can fill and read it. No property validates, trims or converts its value, so each
 * field keeps its default of null, zero, false or the enum's zero value until assigned.
 * GetAdressText is the only member that computes anything; it reads through the properties and
 * changes no state.
 */
namespace Velrinex.Client.Common.ServerConnector
{
    using System;
    using Velrinex.Client.Common.DataLayer.ServerClasses;

    public class ActiveClientInfo : IActiveClientInfo
    {
        /// <summary>
        /// Every string field starts as null, not empty; GetAdressText calls Trim on Adress and
        /// PostalCode, and on City when a postal code is present, so those must be assigned before
        /// it runs or it throws NullReferenceException.
        /// </summary>
        private string _addition = default(string);
        private string _adress = default(string);
        private string _city = default(string);
        private string _clientNumber = default(string);
        private string _companyName = default(string);
        private string _country = default(string);
        private string _eMail = default(string);
        private string _eMailTemplate = default(string);
        private string _gUID = default(string);
        private string _parent = default(string);
        private string _password = default(string);
        /// <summary>
        /// Stays 0 until set; the setter accepts any int, including negatives or values above
        /// 65535.
        /// </summary>
        private int _port = default(int);
        private string _postalCode = default(string);
        private string _server = default(string);
        private string _shortName = default(string);
        private bool _sSL = default(bool);
        /// <summary>
        /// The default of an enum is the member with value 0, or the bare value 0 if no member has
        /// it.
        /// </summary>
        private EnumActiveClientInfoTypeBase _type = default(EnumActiveClientInfoTypeBase);
        private string _userName = default(string);

        public string Addition
        {
            get
            {
                return this._addition;
            }

            set
            {
                this._addition = value;
            }
        }

        public string Adress
        {
            get
            {
                return this._adress;
            }

            set
            {
                this._adress = value;
            }
        }

        public string City
        {
            get
            {
                return this._city;
            }

            set
            {
                this._city = value;
            }
        }

        public string ClientNumber
        {
            get
            {
                return this._clientNumber;
            }

            set
            {
                this._clientNumber = value;
            }
        }

        public string CompanyName
        {
            get
            {
                return this._companyName;
            }

            set
            {
                this._companyName = value;
            }
        }

        public string Country
        {
            get
            {
                return this._country;
            }

            set
            {
                this._country = value;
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

        public string EMailTemplate
        {
            get
            {
                return this._eMailTemplate;
            }

            set
            {
                this._eMailTemplate = value;
            }
        }

        /// <summary>
        /// Joins the name part, then the address, then country, postal code and city, using " , "
        /// between parts; e.g. CompanyName "Example Co", empty Addition, Adress "Main St 1",
        /// Country "DE", PostalCode "12345", City "Berlin" gives "Example Co , Main St 1 , DE ,
        /// 12345 Berlin".
        /// </summary>
        public string GetAdressText()
        {
            var lzs = default(string);

            // A null CompanyName or Addition concatenates as empty, and Trim removes the joining
            // space when one side is empty, so "Example Co" plus "" yields "Example Co" with no
            // trailing space.
            lzs = (this.CompanyName + " " + this.Addition).Trim();

            // A blank or whitespace-only address is skipped; when the name part is empty the
            // result begins with " , ", because the separator is always prepended.
            if (this.Adress.Trim().Length > 0)
            {
                lzs = lzs + " , " + this.Adress.Trim();
            }

            // The postal code alone decides whether country, postal code and city appear, so a
            // city without a postal code is left out; Country is appended untrimmed while
            // PostalCode and City are trimmed.
            if (this.PostalCode.Trim().Length > 0)
            {
                lzs = lzs + " , " + this.Country;
                lzs = lzs + " , " + this.PostalCode.Trim();
                lzs = lzs + " " + this.City.Trim();
            }

            return lzs;
        }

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

        public string Parent
        {
            get
            {
                return this._parent;
            }

            set
            {
                this._parent = value;
            }
        }

        public string Password
        {
            get
            {
                return this._password;
            }

            set
            {
                this._password = value;
            }
        }

        public int Port
        {
            get
            {
                return this._port;
            }

            set
            {
                this._port = value;
            }
        }

        public string PostalCode
        {
            get
            {
                return this._postalCode;
            }

            set
            {
                this._postalCode = value;
            }
        }

        public string Server
        {
            get
            {
                return this._server;
            }

            set
            {
                this._server = value;
            }
        }

        public string ShortName
        {
            get
            {
                return this._shortName;
            }

            set
            {
                this._shortName = value;
            }
        }

        public bool SSL
        {
            get
            {
                return this._sSL;
            }

            set
            {
                this._sSL = value;
            }
        }

        public EnumActiveClientInfoTypeBase Type
        {
            get
            {
                return this._type;
            }

            set
            {
                this._type = value;
            }
        }

        public string Username
        {
            get
            {
                return this._userName;
            }

            set
            {
                this._userName = value;
            }
        }
    }
}
