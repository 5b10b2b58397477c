using System;
using System.Runtime.Serialization;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// Implements an enumeration about active setting type.
    /// </summary>
    [DataContract]
    public class EnumActiveSettingType : EnumActiveSettingTypeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EnumActiveSettingType"/> class.
        /// </summary>
        /// <param name="i">Value of the enumeration item.</param>
        protected EnumActiveSettingType(int i) : base(i)
        {
        }

        /// <summary>
        /// Returns an <see cref="EnumActiveSettingType"/> from an int.
        /// </summary>
        /// <param name="i">Value to create the instance from.</param>
        public static implicit operator EnumActiveSettingType(int i)
        {
            // Every int, not only known setting values, converts to a new instance without any
            // range check.
            return new EnumActiveSettingType(i);
        }

        /// <summary>
        /// Returns an <see cref="EnumActiveSettingType"/> instance as int.
        /// </summary>
        /// <param name="type"><see cref="EnumActiveSettingType"/>-instance to get value from.</param>
        public static implicit operator int(EnumActiveSettingType type)
        {
            // Converting a null instance to int throws because Value is read directly.
            return type.Value;
        }

        /// <summary>
        /// Compares an <see cref="EnumActiveSettingType"/>-instance to another one.
        /// </summary>
        /// <param name="type1"><see cref="EnumActiveSettingType"/> to check.</param>
        /// <param name="type2"><see cref="EnumActiveSettingType"/> to check against.</param>
        /// <returns>True if equal otherwise false.</returns>
        public static bool operator ==(EnumActiveSettingType type1, EnumActiveSettingType type2)
        {
            // Two nulls are equal; null on only one side returns false.
            if (type1 is null && type2 is null) return true;
            if (type1 is null || type1.Equals(null)) return false;
            if (type2 is null || type2.Equals(null)) return false;

            // Comparison is by the integer value only; instances created by separate implicit
            // conversions from the same int are equal.
            return type1.Value == type2.Value;
        }

        /// <summary>
        /// Compares an <see cref="EnumActiveSettingType"/>-instance to another one.
        /// </summary>
        /// <param name="type1"><see cref="EnumActiveSettingType"/> to check.</param>
        /// <param name="type2"><see cref="EnumActiveSettingType"/> to check against.</param>
        /// <returns>True if not equal otherwise false.</returns>
        public static bool operator !=(EnumActiveSettingType type1, EnumActiveSettingType type2)
        {
            return !(type1 == type2);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // Equals and GetHashCode are overridden only to pair with the == operator; both defer
            // to the base class, which may compare differently from == for nulls.
            return base.Equals(obj);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
