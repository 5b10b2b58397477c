using System;

namespace Velrinex.Types
{
    /// <summary>
    /// ISO 4217 Representation of a Currency
    /// </summary>
    public class cCurrency
    {
        private string mvGUID;
        /// <summary>
        /// Currency GUID
        /// </summary>
        public string GUID
        {
            get
            {
                return this.mvGUID;
            }
            set
            {
                // The inequality check only skips a redundant assignment; any value, including
                // null, is accepted without validation.
                if (this.mvGUID != value)
                {
                    this.mvGUID = value;
                }
            }
        }

        private string mvISOCode;
        /// <summary>
        /// Currency ISO Code
        /// </summary>
        public string ISOCode
        {
            get
            {
                return this.mvISOCode;
            }
            set
            {
                if (this.mvISOCode != value)
                {
                    this.mvISOCode = value;
                }
            }
        }

        private string mvName;
        /// <summary>
        /// Currency Name
        /// </summary>
        public string Name
        {
            get
            {
                return this.mvName;
            }
            set
            {
                if (this.mvName != value)
                {
                    this.mvName = value;
                }
            }
        }

        private bool mvEurParticipant;
        /// <summary>
        /// Controls whether this currency participates in the euro
        /// </summary>
        public bool EurParticipant
        {
            get
            {
                return this.mvEurParticipant;
            }
            set
            {
                // Setting the same value returns early and leaves the field untouched.
                if (this.mvEurParticipant == value)
                {
                    return;
                }

                this.mvEurParticipant = value;
            }
        }
         /// <summary>
        /// Returns the string representation of the Currency
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A null ISOCode or Name concatenates as empty, so the result still contains the " - "
            // separator, for example "EUR - Euro".
            return this.ISOCode + " - " + this.Name;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="guid"><see cref="cCurrency.GUID"/></param>
        /// <param name="isocode"><see cref="cCurrency.ISOCode"/></param>
        /// <param name="name"><see cref="cCurrency.Name"/></param>
        /// <param name="eurParticipant"><see cref="cCurrency.EurParticipant"/></param>
        public cCurrency(string guid, string isocode, string name, bool eurParticipant)
        {
            // Gives the field a defined value before the property setter runs its inequality
            // check.
            this.mvGUID = string.Empty;
            // The GUID is stored lower-cased so comparisons against lower-case constants match
            // regardless of input casing; a null guid throws here, before any other field is set.
            this.GUID = guid.ToLower();
            this.ISOCode = isocode;
            this.Name = name;
            this.EurParticipant = eurParticipant;
        }
    }
}
