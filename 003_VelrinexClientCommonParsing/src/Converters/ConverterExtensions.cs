using System;

namespace Velrinex.Client.Common.Parsing.Converters
{
    /// <summary>
    /// The default converters written on their default value, e.g. <c>(-1).ConvertIntSafe()</c>.
    /// </summary>
    public static class ConverterExtensions
    {
        /// <summary>
        /// Each extension only moves the default value to the receiver; the converter itself comes
        /// from DefaultConverters.
        /// </summary>
        public static Func<object, string> ConvertStringSafe(this string defaultValue) => DefaultConverters.ConvertStringSafe(defaultValue);

        public static Func<object, int> ConvertIntSafe(this int defaultValue) => DefaultConverters.ConvertIntSafe(defaultValue);

        public static Func<object, TEnum> ConvertEnumSafe<TEnum>(this TEnum defaultValue) where TEnum : struct => DefaultConverters.ConvertEnumSafe(defaultValue);

        /// <summary>
        /// The receiver is nullable, so the default handed on may be null.
        /// </summary>
        public static Func<object, TEnum?> ConvertNullableEnumSafe<TEnum>(this TEnum? defaultValue) where TEnum : struct => DefaultConverters.ConvertNullableEnumSafe(defaultValue);
    }
}
