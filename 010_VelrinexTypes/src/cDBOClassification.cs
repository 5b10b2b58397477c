using System;
using System.Collections.Generic;

namespace Velrinex.Types
{
    /// <summary>
    /// Class to identify Masterfile, Businessdata, Customizing and System Database Objects
    /// <para>Known Database Object Classifications are:</para>
    /// <para>Masterdata identified by 653161f6-c3dd-43d5-8cb0-b0aeef0df095</para>
    /// <para>BusinessData identified by bd2f27af-7203-4a07-9d40-394459119bab</para>
    /// <para>Customizing identified by 96d71d3a-63cd-4cdf-8304-efc9a5b4bcaf</para>
    /// <para>System identified by 9d6076bf-7f32-45ba-8a31-4aca5c9ba191</para>
    /// <para>NoClassification identified by 8299f39e-466b-4a8e-be79-1e3940eb07e3</para>
    /// <para>Known classfications are provided in <see cref="Velrinex.Types.cDBOClassifications"/></para>
    /// </summary>
    public class cDBOClassification
    {
        private string mvGUID;

        /// <summary>
        /// Classification GUID
        /// </summary>
        public string GUID
        {
            get
            {
                return this.mvGUID;
            }
            set
            {
                // Any string, including null or empty, is accepted.
                if (this.mvGUID != value)
                {
                    this.mvGUID = value;
                }
            }
        }

        private string mvName;

        /// <summary>
        /// Classification Name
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

        private string mvCode;

        /// <summary>
        /// Classification Code
        /// </summary>
        public string Code
        {
            get
            {
                return this.mvCode;
            }
            set
            {
                if (this.mvCode != value)
                {
                    this.mvCode = value;
                }
            }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="guid"><see cref="cDBOClassification.GUID"/></param>
        /// <param name="code"><see cref="cDBOClassification.Code"/></param>
        /// <param name="name"><see cref="cDBOClassification.Name"/></param>
        public cDBOClassification(string guid, string code, string name)
        {
            // The GUID is stored exactly as given, with no lower-casing, unlike cCurrency; lookups
            // against the constants compare with the casing as given.
            this.GUID = guid;
            this.Code = code;
            this.Name = name;
        }
    }
    /// <summary>
    /// Static Instance of Defined Database Object Classifications:
    /// <para>Masterdata identified by 653161f6-c3dd-43d5-8cb0-b0aeef0df095</para>
    /// <para>BusinessData identified by bd2f27af-7203-4a07-9d40-394459119bab</para>
    /// <para>Customizing identified by 96d71d3a-63cd-4cdf-8304-efc9a5b4bcaf</para>
    /// <para>System identified by 9d6076bf-7f32-45ba-8a31-4aca5c9ba191</para>
    /// <para>NoClassification identified by 8299f39e-466b-4a8e-be79-1e3940eb07e3</para>
    /// </summary>
    public abstract class cDBOClassifications
    {
        public const string MASTERDATA = "653161f6-c3dd-43d5-8cb0-b0aeef0df095";
        public const string BUSINESSDATA = "bd2f27af-7203-4a07-9d40-394459119bab";
        public const string CUSTOMIZING = "96d71d3a-63cd-4cdf-8304-efc9a5b4bcaf";
        public const string SYSTEM = "9d6076bf-7f32-45ba-8a31-4aca5c9ba191";
        public const string NOCLASSIFICATION = "8299f39e-466b-4a8e-be79-1e3940eb07e3";
        /// <summary>
        /// static instance collection of known Database Object Classifications
        /// </summary>
        private static List<cDBOClassification> mvItems = new List<cDBOClassification>()
        {
           new cDBOClassification(MASTERDATA, "MD", "Masterdata"),
           new cDBOClassification(BUSINESSDATA, "BD", "BusinessData"),
           new cDBOClassification(CUSTOMIZING, "BC", "Customizing"),
           new cDBOClassification(SYSTEM, "SYS", "System"),
           new cDBOClassification(NOCLASSIFICATION, "NONE", "NoClassification")
        };
        /// <summary>
        /// Static instance of Known Database Classifications
        /// </summary>
        public static List<cDBOClassification> Items
        {
            // Returns the list itself, not a copy, so callers can modify the shared collection.
            get
            {
                return mvItems;
            }
        }
    }
}
