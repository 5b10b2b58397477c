using System;

namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// Int-backed enum wrapper that subclasses can extend with further constants; converts
    /// implicitly to and from int.
    /// </summary>
    public class EnumActiveClientInfoTypeBase
    {
        // benutzerabhaengige Daten auf Mandantenebene
        public const int EacitClientGroup = 0;
        // Kundenabhaengige Daten - aktuelle Daten
        public const int EacitCompany     = 1;
        // Locationabhaengige Daten - aktuelle Daten
        public const int EacitLocation    = 2;
        /// <summary>
        /// Public mutable field, so a value can change after it has been compared or stored.
        /// </summary>
        public int Value;
        /// <summary>
        /// Creates the enum value from an integer
        /// </summary>
        /// <param name="value">Enum Number</param>
        protected EnumActiveClientInfoTypeBase(int value)
        {
            Value = value;
        }
        /// <summary>
        /// Every int converts, including ones outside the declared constants; no range check is
        /// made.
        /// </summary>
        public static implicit operator EnumActiveClientInfoTypeBase(int i)
        {
            return new EnumActiveClientInfoTypeBase(i);
        }
        /// <summary>
        /// Conversion to integer
        /// </summary>
        /// <param name="type">Enum value</param>
        /// <returns>Value</returns>
        public static implicit operator int(EnumActiveClientInfoTypeBase type)
        {
            return type.Value;
        }

        /// <summary>
        /// Compares 2 values type
        /// </summary>
        /// <param name="type">Second Type </param>
        /// <returns>True, when equal, false otherwise</returns>
        public static bool operator ==(EnumActiveClientInfoTypeBase type1, EnumActiveClientInfoTypeBase type2)
        {
            // Two null references compare equal; null against a non-null value yields false.
            if ((object)type1 == null || (object)type2 == null)
                return (object)type1 == (object)type2;

            return type1.Value == type2.Value;
        }

        /// <summary>
        /// Compares 2 values
        /// </summary>
        /// <param name="type">Second value</param>
        /// <returns>False, when equal, true otherwise </returns>
        public static bool operator !=(EnumActiveClientInfoTypeBase type1, EnumActiveClientInfoTypeBase type2)
        {
            // Defined as the negation of ==.
            return !(type1 == type2);
        }

    }
}
