using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// Implements an enumeration about active client infotype.
    /// </summary>
    public class EnumActiveClientInfoType : EnumActiveClientInfoTypeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EnumActiveClientInfoType"/> class.
        /// </summary>
        /// <param name="value">Value of the enumeration item.</param>
        protected EnumActiveClientInfoType(int value) : base(value)
        {
        }

        /// <summary>
        /// Returns an <see cref="EnumActiveClientInfoType"/> from an int.
        /// </summary>
        /// <param name="i">Value to create the instance from.</param>
        public static implicit operator EnumActiveClientInfoType(int i)
        {
            // Each conversion creates a new instance; code must compare with == or by value, never
            // by reference.
            return new EnumActiveClientInfoType(i);
        }

        /// <summary>
        /// Returns an <see cref="EnumActiveClientInfoType"/> instance as int.
        /// </summary>
        /// <param name="type"><see cref="EnumActiveClientInfoType"/>-instance to get value from.</param>
        public static implicit operator int(EnumActiveClientInfoType type)
        {
            // A null instance throws here because the value is read without a null check.
            return type.Value;
        }

        /// <summary>
        /// Compares an <see cref="EnumActiveClientInfoType"/>-instance to another one.
        /// </summary>
        /// <param name="type1"><see cref="EnumActiveClientInfoType"/> to check.</param>
        /// <param name="type2"><see cref="EnumActiveClientInfoType"/> to check against.</param>
        /// <returns>True if equal otherwise false.</returns>
        public static bool operator ==(EnumActiveClientInfoType type1, EnumActiveClientInfoType type2)
        {
            // Two null references are equal; otherwise either side being null makes the result
            // false.
            if (type1 is null && type2 is null) return true;
            if (type1 is null || type1.Equals(null)) return false;
            if (type2 is null || type2.Equals(null)) return false;

            // Equality depends only on the integer value, so two separate instances built from the
            // same int compare equal.
            return type1.Value == type2.Value;
        }

        /// <summary>
        /// Compares an <see cref="EnumActiveClientInfoType"/>-instance to another one.
        /// </summary>
        /// <param name="type1"><see cref="EnumActiveClientInfoType"/> to check.</param>
        /// <param name="type2"><see cref="EnumActiveClientInfoType"/> to check against.</param>
        /// <returns>True if not equal otherwise false.</returns>
        public static bool operator !=(EnumActiveClientInfoType type1, EnumActiveClientInfoType type2)
        {
            // Defined as the negation of ==, so a null on exactly one side yields true.
            return !(type1 == type2);
        }
    }
}
