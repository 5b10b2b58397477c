/*
 * Builds converter delegates that turn a raw parsed value of type object into strings, booleans,
 * numbers, dates, time spans, enums and solid color brushes. Each converter calls ToString on the
 * value or hands it to a helper, then parses the result. Most types come in three forms. A plain
 * converter has no fallback. A nullable converter returns its default (null unless given) when the
 * value is null or does not parse. A non-nullable converter runs the nullable one and replaces
 * null with its own default. Each factory call returns a new delegate that captures the default
 * passed in.
 */
using System;
using System.Linq;

using Velrinex.Client.Common.Parsing.Dependencies;
using Velrinex.Client.Common.Parsing.Interfaces;
using Velrinex.Client.Common.Utils.Helpers;
using Newtonsoft.Json.Linq;


namespace Velrinex.Client.Common.Parsing.Converters
{
    /// <summary>
    /// Holds only static factories; being abstract it cannot be instantiated but may still be
    /// subclassed.
    /// </summary>
    public abstract class DefaultConverters
    {
        /// <summary>
        /// Only null maps to defaultValue; any other object, including an empty string, passes
        /// through its ToString.
        /// </summary>
        public static Func<object, string> ConvertStringSafe(string defaultValue = "") => (value => (
            value == null
                ? defaultValue
                : value.ToString()
        ));

        /// <summary>
        /// A null value throws a NullReferenceException from the ToString call.
        /// </summary>
        public static Func<object, string> ConvertString() => (value => value.ToString());

        /// <summary>
        /// Passes null as the inner default so an unparsable value comes back null and is then
        /// replaced by defaultValue; for example "yes" fails Boolean.TryParse and yields false.
        /// </summary>
        public static Func<object, bool> ConvertBoolSafe(bool defaultValue = false) => value => (ConvertNullableBoolSafe(null)(value) ?? defaultValue);

        public static Func<object, bool?> ConvertNullableBoolSafe(bool? defaultValue = null) => (value =>
        {
            if (value == null) { return defaultValue; }
            // Boolean.TryParse accepts only "True" or "False" in any case, allowing surrounding
            // white space; "1" or "0" fail and fall back to defaultValue.
            var converted = Boolean.TryParse(value.ToString(), out bool result);
            return converted
                ? result
                : defaultValue;
        });

        /// <summary>
        /// bool.Parse throws a FormatException for text other than True or False.
        /// </summary>
        public static Func<object, bool> ConvertBool() => (value => bool.Parse(value.ToString()));

        public static Func<object, int> ConvertIntSafe(int defaultValue = 0) => value => (ConvertNullableIntSafe()(value) ?? defaultValue);

        public static Func<object, int?> ConvertNullableIntSafe(int? defaultValue = null) => (value =>
        {
            if (value == null) { return defaultValue; }
            // Int32.TryParse reads the text with the current culture and rejects fractions and
            // out-of-range numbers, so "12.5" or "3000000000" return defaultValue instead of being
            // truncated or wrapped.
            var converted = Int32.TryParse(value.ToString(), out int result);
            return converted
                ? result
                : defaultValue;
        });

        public static Func<object, int> ConvertInt() => (value => int.Parse(value.ToString()));

        /// <summary>
        /// Has no nullable counterpart and parses directly; a negative number such as "-1" fails
        /// UInt32.TryParse and returns defaultValue.
        /// </summary>
        public static Func<object, uint> ConvertUint32Safe(uint defaultValue = 0) => (value =>
        {
            if (value == null) { return defaultValue; }
            var converted = UInt32.TryParse(value.ToString(), out uint result);
            return converted
                ? result
                : defaultValue;
        });

        public static Func<object, long> ConvertLongSafe(long defaultValue = 0) => value => (ConvertNullableLongSafe()(value) ?? defaultValue);

        public static Func<object, long?> ConvertNullableLongSafe(long? defaultValue = null) => (value =>
        {
            if (value == null) { return defaultValue; }
            // Same pattern as the Int32 version, with Int64 range.
            var converted = Int64.TryParse(value.ToString(), out long result);
            return converted
                ? result
                : defaultValue;
        });

        public static Func<object, long> ConvertLong() => (value => long.Parse(value.ToString()));

        public static Func<object, decimal> ConvertDecimalSafe(decimal defaultValue = 0) => value => (ConvertNullableDecimalSafe()(value) ?? defaultValue);

        public static Func<object, decimal?> ConvertNullableDecimalSafe(decimal? defaultValue = null) => (value =>
        {
            if (value == null) { return defaultValue; }
            // The text is read with the thread's current culture, so the same string can give
            // different numbers under different cultures; the double and float converters below
            // behave the same way.
            var converted = Decimal.TryParse(value.ToString(), out decimal result);
            return converted
                ? result
                : defaultValue;
        });

        public static Func<object, decimal> ConvertDecimal() => (value => decimal.Parse(value.ToString()));

        public static Func<object, double> ConvertDoubleSafe(double defaultValue = 0) => value => (ConvertNullableDoubleSafe()(value) ?? defaultValue);

        public static Func<object, double?> ConvertNullableDoubleSafe(double? defaultValue = null) => (value =>
        {
            if (value == null) { return defaultValue; }
            var converted = Double.TryParse(value.ToString(), out double result);
            return converted
                ? result
                : defaultValue;
        });

        public static Func<object, double> ConvertDouble() => (value => double.Parse(value.ToString()));

        public static Func<object, float> ConvertFloatSafe(float defaultValue = 0) => value => (ConvertNullableFloatSafe()(value) ?? defaultValue);

        public static Func<object, float?> ConvertNullableFloatSafe(float? defaultValue = null) => (value =>
        {
            if (value == null) { return defaultValue; }
            var converted = float.TryParse(value.ToString(), out float result);
            return converted
                ? result
                : defaultValue;
        });

        public static Func<object, float> ConvertFloat() => (value => float.Parse(value.ToString()));

        /// <summary>
        /// When not given, defaultValue is DateTime.MinValue.
        /// </summary>
        public static Func<object, DateTime> ConvertDateTimeSafe(DateTime defaultValue = default) => value => (ConvertNullableDateTimeSafe()(value) ?? defaultValue);

        public static Func<object, DateTime?> ConvertNullableDateTimeSafe(DateTime? defaultValue = null) => (value =>
        {
            if (value == null) { return defaultValue; }
            // DateTime.TryParse uses the current culture, so day and month order in a numeric date
            // depends on it.
            var converted = DateTime.TryParse(value.ToString(), out var result);
            return converted
                ? result
                : defaultValue;
        });

        public static Func<object, DateTime> ConvertDateTime() => (value => DateTime.Parse(value.ToString()));

        public static Func<object, TimeSpan> ConvertTimeSpanSafe(TimeSpan defaultValue = default) => value => (ConvertNullableTimeSpanSafe()(value) ?? defaultValue);

        public static Func<object, TimeSpan?> ConvertNullableTimeSpanSafe(TimeSpan? defaultValue = null) => (value =>
        {
            if (value == null) { return defaultValue; }
            // TimeSpan.TryParse reads forms like "d.hh:mm:ss"; a bare integer counts days, so "5"
            // gives five days, not five seconds.
            var converted = TimeSpan.TryParse(value.ToString(), out var result);
            return converted
                ? result
                : defaultValue;
        });

        /// <summary>
        /// TimeSpan.Parse throws on text it cannot read.
        /// </summary>
        public static Func<object, TimeSpan> ConvertTimeSpan() => (value => TimeSpan.Parse(value.ToString()));

        /// <summary>
        /// A missing value or a JSON null goes to nullConverter, any other value to the converter of
        /// the plain .NET type.
        /// </summary>
        public static Func<object, T?> ConvertNullable<T>(Func<T?> nullConverter, Func<object, T> systemNetTypeConverter) where T : struct => (value =>
            (value == null || value is JValue { Type: JTokenType.Null })
                ? nullConverter()
                : systemNetTypeConverter(value));

        public static Func<object, TEnum> ConvertEnumSafe<TEnum>(TEnum defaultValue = default) where TEnum : struct => value =>
        {
            var result = ConvertNullableEnumSafe<TEnum>()(value);
            return (result ?? defaultValue);
        };

        public static Func<object, TEnum?> ConvertNullableEnumSafe<TEnum>(TEnum? defaultValue = null) where TEnum : struct => (value =>
        {
            if (value == null) { return defaultValue; }
            // Enum.TryParse ignores case and also accepts a numeric string or comma-separated
            // names; a number outside the declared members still succeeds, so "42" becomes
            // (TEnum)42.
            var converted = Enum.TryParse(value.ToString(), true, out TEnum result);
            return converted
                ? result
                : defaultValue;
        });

        /// <summary>
        /// The value is passed unchanged to GeneralHelpers.ToEnum with its flag set to true.
        /// </summary>
        public static Func<object, TEnum> ConvertEnum<TEnum>() where TEnum : struct => (value =>
            (GeneralHelpers.ToEnum<TEnum>(value, true))
        );

        /// <summary>
        /// Non-generic form for an enum type known only at run time; the result comes back boxed as
        /// object.
        /// </summary>
        public static Func<object, object> ConvertEnum(Type enumType) => (value =>
            (GeneralHelpers.ToEnum(value, enumType, true))
        );

        public static Func<object, TEnum> ConvertEnumDescriptionSafe<TEnum>(TEnum defaultValue = default) where TEnum : struct => value =>
        {
            var result = ConvertNullableEnumDescriptionSafe<TEnum>()(value);
            return (result ?? defaultValue);
        };

        public static Func<object, TEnum?> ConvertNullableEnumDescriptionSafe<TEnum>(TEnum? defaultValue = null) where TEnum : struct => (value =>
        {
            if (value == null) { return defaultValue; }

            // The description table is fetched on every call of the delegate, and the key is the
            // value's full ToString text with no trimming.
            var descriptionValues = EnumHelpers.GetAllDescriptionValues<TEnum>();
            var result = CollectionHelpers.TryFetchValue(descriptionValues, value.ToString(), defaultValue);

            return result;
        });

        public static Func<object, TEnum> ConvertEnumDescription<TEnum>() where TEnum : struct => (value =>
        {
            var descriptionValues = EnumHelpers.GetAllDescriptionValues<TEnum>();
            // Unlike the nullable version there is no fallback; an unknown description is left to
            // the table's indexer.
            return descriptionValues[value.ToString()];
        });

        public static Func<object, TEnum> ConvertEnumFlagsSafe<TEnum>(string separator = ",", TEnum defaultValue = default) where TEnum : struct => value =>
        {
            var result = ConvertNullableEnumFlagsSafe<TEnum>(separator)(value);
            return (result ?? defaultValue);
        };

        public static Func<object, TEnum?> ConvertNullableEnumFlagsSafe<TEnum>(string separator = ",", TEnum? defaultValue = null) where TEnum : struct => (value =>
        {
            // The per-name parser shares defaultValue, so a name that fails to parse contributes
            // the default's bits, or none when the default is null.
            var convertNullableEnumSafe = ConvertNullableEnumSafe<TEnum>(defaultValue);

            var specifier = (value == null)
                ? null
                : value.ToString();

            // Null and empty text return defaultValue before any splitting.
            if (string.IsNullOrEmpty(specifier)) { return defaultValue; }

            // Split treats each character of separator as its own delimiter, so ", " splits on
            // both comma and space; the empty pieces that leaves then parse as defaultValue.
            var values = specifier.Split(separator.ToCharArray())
                .Select(s => s.Trim());

            var number = values
                .Aggregate(0L, (acc, current) =>
                {
                    // Convert.ToInt64 turns a null result into 0, leaving acc unchanged; a parsed
                    // flag is widened to long so any underlying enum type can be ORed.
                    var result = Convert.ToInt64(convertNullableEnumSafe(current));
                    return (acc | result);
                });

            // The combined number is turned back into text and reparsed: with Read = 1 and Write =
            // 2, "Read, Write" gives 1 | 2 = 3, accepted as the numeric string "3".
            return convertNullableEnumSafe(number);
        });

        public static Func<object, TEnum> ConvertEnumFlags<TEnum>(string separator = ",") where TEnum : struct => (value =>
        {
            var result = value.ToString().Split(separator.ToCharArray())
                .Select(s => s.Trim())
                .Aggregate(0L, (acc, current) =>
                {
                    // Each trimmed name goes through GeneralHelpers.ToEnum and is widened to long
                    // before ORing.
                    var flag = Convert.ToInt64(GeneralHelpers.ToEnum<TEnum>(current, true));
                    return (acc | flag);
                });

            // The combined long, not a string, is passed back to GeneralHelpers.ToEnum to build
            // the result.
            return GeneralHelpers.ToEnum<TEnum>(result, true);
        });

        /// <summary>
        /// Wraps DoConvertBrushSafe as a delegate with defaultValue captured.
        /// </summary>
        public static Func<object, IParsedSolidColorBrush> ConvertSolidColorBrushSafe(IParsedSolidColorBrush defaultValue = null) => (value => DoConvertBrushSafe(value, defaultValue));

        public static IParsedSolidColorBrush DoConvertBrushSafe(object value, IParsedSolidColorBrush defaultValue = null)
        {
            var specifier = value?.ToString();

            var result = defaultValue;
            // Only null skips the parse; an empty string still reaches CreateSolidColorBrush.
            if (specifier == null) { return result; }

            try
            {
                result = ParsingHelpers.CreateSolidColorBrush(specifier);
            }
            catch (Exception)
            {
                // Every exception from the parse, whatever its type, is caught here and the
                // default returned.
                result = defaultValue;
            }

            return result;
        }

        /// <summary>
        /// Null input and exceptions from CreateSolidColorBrush reach the caller.
        /// </summary>
        public static Func<object, IParsedSolidColorBrush> ConvertSolidColorBrush() => (value => ParsingHelpers.CreateSolidColorBrush(value.ToString()));
    }
}
