/*
 * Holds a GUID, code and name as three mutable string properties that the constructor fills, with
 * nothing checked or converted on the way in.
 */
namespace Velrinex.Types
{
    public class cDEV_LuaAssemblyState
    {
        private string mvGUID;
        public string GUID
        {
            get
            {
                return this.mvGUID;
            }
            set
            {
                // Skipping equal values only avoids a redundant write; afterwards the field always
                // equals value, including null.
                if (this.mvGUID != value)
                {
                    this.mvGUID = value;
                }
            }
        }

        private string mvCode;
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

        private string mvName;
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

        /// <summary>
        /// Each argument goes through its setter unchanged, so a null argument leaves that property
        /// null and the GUID keeps its casing.
        /// </summary>
        public cDEV_LuaAssemblyState(string guid, string code, string name)
        {
            this.GUID = guid;
            this.Code = code;
            this.Name = name;
        }
    }
}
