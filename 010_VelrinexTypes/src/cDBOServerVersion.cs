using System;
using System.Collections.Generic;

namespace Velrinex.Types
{
    /// <summary>
    /// Class to identify Database Server Versions
    /// </summary>
    public class cDBOServerVersion
    {
        private string mvGUID;

        /// <summary>
        /// Server Version GUID
        /// </summary>
        public string GUID
        {
            get
            {
                return this.mvGUID;
            }
            set
            {
                if (this.mvGUID != value)
                {
                    this.mvGUID = value;
                }
            }
        }

        private string mvName;
        /// <summary>
        /// Server Version Name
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
        /// Server Version Code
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
        /// <param name="guid"><see cref="cDBOServerVersion.GUID"/></param>
        /// <param name="code"><see cref="cDBOServerVersion.Code"/></param>
        /// <param name="name"><see cref="cDBOServerVersion.Name"/></param>
        public cDBOServerVersion(string guid, string code, string name)
        {
            // Values are stored as given; no casing normalization or validation is applied.
            this.GUID = guid;
            this.Code = code;
            this.Name = name;
        }
    }
    /// <summary>
    /// Static instance of known Server Versions 
    /// <see cref="cDBOServerVersion"/>
    /// </summary>
    public abstract class cDBOServerVersions
    {
        public const string R1 = "abe29eb3-764e-4c91-ba80-84445f9ebcab";
        public const string R2 = "f3072664-063d-461d-9171-717e0b70467b";
        public const string ALL ="cb57b915-07b9-4e16-a78a-280eb95e03a5";
        /// <summary>
        /// Stati instance of <see cref="cDBOServerVersion"/>
        /// </summary>
        private static List<cDBOServerVersion> mvItems = new List<cDBOServerVersion>()
        {
            new cDBOServerVersion("abe29eb3-764e-4c91-ba80-84445f9ebcab", "R1","R1"),
            new cDBOServerVersion("f3072664-063d-461d-9171-717e0b70467b", "R2", "R2"),
            new cDBOServerVersion("cb57b915-07b9-4e16-a78a-280eb95e03a5", "ALL", "ALL")
        };
        /// <summary>
        /// Static instance
        /// </summary>
        public static List<cDBOServerVersion> Items
        {
            // Returns the shared list itself; changes made through it are visible to every caller.
            get
            {
                return mvItems;
            }
        }
    }
}
