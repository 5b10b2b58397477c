using System.Runtime.Serialization;

namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    /// <summary>
    /// Serializable int-backed enum wrapper; only Value is a data member, the constants are not
    /// sent.
    /// </summary>
    [DataContract]
    public class EnumActiveSettingTypeBase
    {
        public const int Default = 0;
        public const int User = 1;
        public const int SavedDesign = 2;
        public const int Reference_Valid = 3;
        public const int Reference_InValid = 4;
        public const int Unknown = -1;
        int Value_;
        [DataMember]
        public int Value
        {
            get { return Value_; }
            set { Value_ = value; }
        }
        /// <summary>
        /// Creates the enum value from an integer
        /// </summary>
        /// <param name="value">Enum Number</param>
        protected EnumActiveSettingTypeBase(int value)
        {
            Value = value;
        }

        /// <summary>
        /// Any int converts, including values outside the declared constants.
        /// </summary>
        public static implicit operator EnumActiveSettingTypeBase(int i)
        {
            return new EnumActiveSettingTypeBase(i);
        }
        /// <summary>
        /// Conversion to integer
        /// </summary>
        /// <param name="type">Enum value</param>
        /// <returns>Value</returns>
        public static implicit operator int(EnumActiveSettingTypeBase type)
        {
            return type.Value;
        }
        #region Operator overloading
        /// <summary>
        /// Compares 2 values type
        /// </summary>
        /// <param name="type">Second Type </param>
        /// <returns>True, when equal, false otherwise</returns>
        public static bool operator ==(EnumActiveSettingTypeBase type1, EnumActiveSettingTypeBase type2)
        {
            // Two nulls compare equal; null against a non-null value yields false.
            if ((object)type1 == null || (object)type2 == null)
                return (object)type1 == (object)type2;

            return type1.Value == type2.Value;
        }

        /// <summary>
        /// Compares 2 values
        /// </summary>
        /// <param name="type">Second value</param>
        /// <returns>False, when equal, true otherwise </returns>
        public static bool operator !=(EnumActiveSettingTypeBase type1, EnumActiveSettingTypeBase type2)
        {
            return !(type1 == type2);
        }

        /// <summary>
        /// Matches == for non-null operands; objects of other types or null give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as EnumActiveSettingTypeBase;

            return (object)other != null && other.Value == this.Value;
        }

        /// <summary>
        /// Derived only from Value so equal values hash equally; for example Value 2 gives
        /// -1937169412.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -1937169414;
            // Unchecked addition, so a large Value wraps instead of throwing.
            hashCode = hashCode + Value.GetHashCode();
            return hashCode;
        }
        #endregion
    }
}
