/*
 * Wraps System.Convert in same-named static overloads: typed conversions between the primitive
 * types, DateTime and String, base-64 helpers, parsing from a numeric base and formatting to one.
 * The overloads that take Object first call IsDbNull, so a null reference or a database null
 * becomes the target's zero value (false, 0, '\0', DateTime.MinValue), or null for ChangeType and
 * ToString, instead of reaching Convert. Every other input goes straight to System.Convert, so its
 * overflow, rounding, format and exception rules apply unchanged. The class keeps no state, so
 * calls need no set-up and may come in any order.
 */
using System;

namespace Velrinex.Types {
    /// <summary>
    /// Has no fields, so no call can affect another. Overloads that take or return SByte or an
    /// unsigned type carry CLSCompliant(false) because those types are outside the Common Language
    /// Specification.
    /// </summary>
    public static class VelrinexConvert {
        /// <summary>
        /// Extension method, so it can be written as value.IsDbNull(). It is true for a null
        /// reference, or when the runtime type's simple name equals that of DBNull; DBNull.Value is
        /// the usual case. The Object overloads below use this test to choose between a default
        /// value and Convert.
        /// </summary>
        public static Boolean IsDbNull(this Object value) =>
            value == null || value.GetType().Name == Convert.DBNull.GetType().Name;

        /// <summary>
        /// A null or DBNull input yields a null reference instead of going to Convert.ChangeType.
        /// The (IFormatProvider)null cast picks the provider overload, and a null provider there
        /// means the current culture. Example: ChangeType("42", typeof(Int32)) gives a boxed 42,
        /// and ChangeType(DBNull.Value, typeof(Int32)) gives null, not 0.
        /// </summary>
        public static Object ChangeType(Object value, Type conversionType) =>
            IsDbNull(value) ? null : Convert.ChangeType(value, conversionType, (IFormatProvider)null);

        /// <summary>
        /// Same null and DBNull rule as the overload above, but parsing and formatting follow the
        /// given provider, so "1,5" becomes 1.5 with a culture that uses a decimal comma.
        /// </summary>
        public static Object ChangeType(Object value, Type conversionType, IFormatProvider provider) =>
                IsDbNull(value) ? null : Convert.ChangeType(value, conversionType, provider);
        /// <summary>
        /// Decodes length characters starting at offset; the span must be valid base-64, or Convert
        /// throws FormatException.
        /// </summary>
        public static Byte[] FromBase64CharArray(Char[] inArray, Int32 offset, Int32 length) =>
            Convert.FromBase64CharArray(inArray, offset, length);

        /// <summary>
        /// Example: "AQID" decodes to the bytes 1, 2, 3. Input whose length or padding is not valid
        /// base-64 throws FormatException.
        /// </summary>
        public static Byte[] FromBase64String(String s) =>
            Convert.FromBase64String(s);

        /// <summary>
        /// Returns how many characters were written into outArray from offsetOut onward. Every 3
        /// input bytes become 4 characters, so 3 bytes write 4 and 4 bytes write 8 with padding.
        /// outArray must have room for them.
        /// </summary>
        public static Int32 ToBase64CharArray(Byte[] inArray, Int32 offsetIn, Int32 length, Char[] outArray, Int32 offsetOut) =>
            Convert.ToBase64CharArray(inArray, offsetIn, length, outArray, offsetOut);

        /// <summary>
        /// Example: the bytes 1, 2, 3 encode as "AQID", the reverse of FromBase64String above.
        /// </summary>
        public static String ToBase64String(Byte[] inArray) =>
            Convert.ToBase64String(inArray);

        /// <summary>
        /// Encodes only the length bytes that start at offset; a range past the end of the array
        /// throws.
        /// </summary>
        public static String ToBase64String(Byte[] inArray, Int32 offset, Int32 length) =>
            Convert.ToBase64String(inArray, offset, length);
        /// <summary>
        /// The numeric overloads that follow return true for any nonzero value and false for zero;
        /// the Boolean overload returns its input unchanged.
        /// </summary>
        public static Boolean ToBoolean(Boolean value) => Convert.ToBoolean(value);

        public static Boolean ToBoolean(Byte value) => Convert.ToBoolean(value);

        public static Boolean ToBoolean(Decimal value) => Convert.ToBoolean(value);

        /// <summary>
        /// Any nonzero double is true, so 0.5 gives true and only 0.0 gives false.
        /// </summary>
        public static Boolean ToBoolean(Double value) => Convert.ToBoolean(value);

        public static Boolean ToBoolean(Single value) => Convert.ToBoolean(value);

        public static Boolean ToBoolean(Int32 value) => Convert.ToBoolean(value);

        public static Boolean ToBoolean(Int64 value) => Convert.ToBoolean(value);

        /// <summary>
        /// Extension method on every object. A null reference gives false. A string is sent to the
        /// String overload, so text such as "true" is parsed rather than handed to Convert as an
        /// object. DBNull gives false. Anything else goes to Convert.ToBoolean, which needs the
        /// value to implement IConvertible.
        /// </summary>
        public static Boolean ToBoolean(this Object value)
        {
            if (value == null) return false;

            // Casting to String gives valueobject the static type String, so the call below binds
            // to ToBoolean(String) and not back to this method.
            var valueobject = value as String;
            // Example: "False" goes to the string parse and yields false; DBNull.Value yields
            // false; a boxed Int32 7 yields true.
            return valueobject != null ? ToBoolean(valueobject)
                : IsDbNull(value) ? false : Convert.ToBoolean(value);
        }

        public static Boolean ToBoolean(SByte value) => Convert.ToBoolean(value);

        public static Boolean ToBoolean(Int16 value) => Convert.ToBoolean(value);

        /// <summary>
        /// Convert.ToBoolean(String) accepts "True" or "False" in any letter case with surrounding
        /// white space, returns false for a null string, and throws FormatException for any other
        /// text, such as "1" or "yes".
        /// </summary>
        public static Boolean ToBoolean(String value) =>
            value != null && value == Convert.DBNull ?
                false : Convert.ToBoolean(value);

        public static Boolean ToBoolean(UInt32 value) => Convert.ToBoolean(value);

        public static Boolean ToBoolean(UInt64 value) => Convert.ToBoolean(value);

        public static Boolean ToBoolean(UInt16 value) => Convert.ToBoolean(value);

        /// <summary>
        /// Null or DBNull returns false before Convert is reached; any other value is converted
        /// through its IConvertible with the provider.
        /// </summary>
        public static Boolean ToBoolean(Object value, IFormatProvider provider) =>
            IsDbNull(value) ? false : Convert.ToBoolean(value, provider);

        public static Boolean ToBoolean(String value, IFormatProvider provider) =>
            Convert.ToBoolean(value, provider);
        /// <summary>
        /// The Byte overloads that follow throw OverflowException for any value outside 0 to 255;
        /// true becomes 1 and false 0.
        /// </summary>
        public static Byte ToByte(Boolean value) => Convert.ToByte(value);

        public static Byte ToByte(Byte value) => Convert.ToByte(value);

        public static Byte ToByte(Char value) => Convert.ToByte(value);

        public static Byte ToByte(Decimal value) => Convert.ToByte(value);

        /// <summary>
        /// The fraction is rounded to the nearest integer, with ties going to the even one: 2.5
        /// gives 2, 3.5 gives 4, and 255.5 rounds to 256, which overflows.
        /// </summary>
        public static Byte ToByte(Double value) => Convert.ToByte(value);

        public static Byte ToByte(Single value) => Convert.ToByte(value);

        public static Byte ToByte(Int32 value) => Convert.ToByte(value);

        public static Byte ToByte(Int64 value) => Convert.ToByte(value);

        /// <summary>
        /// Null or DBNull gives 0; any other object is converted by Convert and can throw on
        /// overflow or an unsupported type.
        /// </summary>
        public static Byte ToByte(Object value) =>
            IsDbNull(value) ?
                (Byte)0 : Convert.ToByte(value);

        /// <summary>
        /// A negative SByte such as -1 is out of Byte range and throws OverflowException.
        /// </summary>
        [CLSCompliant(false)]
        public static Byte ToByte(SByte value) => Convert.ToByte(value);

        public static Byte ToByte(Int16 value) => Convert.ToByte(value);

        /// <summary>
        /// Parses with the current culture: a null string gives 0, "256" overflows, and text that
        /// is not a number throws FormatException.
        /// </summary>
        public static Byte ToByte(String value) => Convert.ToByte(value);

        [CLSCompliant(false)]
        public static Byte ToByte(UInt32 value) => Convert.ToByte(value);

        [CLSCompliant(false)]
        public static Byte ToByte(UInt64 value) => Convert.ToByte(value);

        [CLSCompliant(false)]
        public static Byte ToByte(UInt16 value) => Convert.ToByte(value);

        public static Byte ToByte(Object value, IFormatProvider provider) =>
            IsDbNull(value) ? (Byte)0 : Convert.ToByte(value, provider);

        public static Byte ToByte(String value, IFormatProvider provider) =>
            Convert.ToByte(value, provider);

        /// <summary>
        /// fromBase must be 2, 8, 10 or 16, or Convert throws ArgumentException. Example: ("ff",
        /// 16) gives 255 and ("101", 2) gives 5.
        /// </summary>
        public static Byte ToByte(String value, Int32 fromBase) =>
            Convert.ToByte(value, fromBase);

        /// <summary>
        /// The Char overloads that follow treat the number as a UTF-16 code unit and throw
        /// OverflowException outside 0 to 65535.
        /// </summary>
        public static Char ToChar(Byte value) => Convert.ToChar(value);

        /// <summary>
        /// Example: 65 gives 'A'; -1 or 65536 throws OverflowException.
        /// </summary>
        public static Char ToChar(Int32 value) => Convert.ToChar(value);

        public static Char ToChar(Int64 value) => Convert.ToChar(value);

        /// <summary>
        /// Null or DBNull gives the NUL character '\0'; a string reaching Convert must hold exactly
        /// one character.
        /// </summary>
        public static Char ToChar(Object value) =>
            IsDbNull(value) ? '\0' : Convert.ToChar(value);

        [CLSCompliant(false)]
        public static Char ToChar(SByte value) => Convert.ToChar(value);

        public static Char ToChar(Int16 value) => Convert.ToChar(value);

        /// <summary>
        /// The string must be exactly one character long: "A" gives 'A', while "" or "AB" throws
        /// FormatException.
        /// </summary>
        public static Char ToChar(String value) => Convert.ToChar(value);

        [CLSCompliant(false)]
        public static Char ToChar(UInt32 value) => Convert.ToChar(value);

        [CLSCompliant(false)]
        public static Char ToChar(UInt64 value) => Convert.ToChar(value);

        [CLSCompliant(false)]
        public static Char ToChar(UInt16 value) => Convert.ToChar(value);

        public static Char ToChar(Object value, IFormatProvider provider) =>
            IsDbNull(value) ? '\0' : Convert.ToChar(value, provider);

        public static Char ToChar(String value, IFormatProvider provider) =>
            Convert.ToChar(value, provider);

        /// <summary>
        /// Null or DBNull gives new DateTime(), which is DateTime.MinValue; a string is parsed with
        /// the current culture.
        /// </summary>
        public static DateTime ToDateTime(Object value)
        {
            return IsDbNull(value) ? new DateTime() : Convert.ToDateTime(value);
        }
        /// <summary>
        /// Parses with the current culture's date and time formats; a null string gives
        /// DateTime.MinValue and unparseable text throws FormatException.
        /// </summary>
        public static DateTime ToDateTime(String value) => Convert.ToDateTime(value);

        public static DateTime ToDateTime(Object value, IFormatProvider provider) =>
            IsDbNull(value) ? new DateTime() : Convert.ToDateTime(value, provider);

        public static DateTime ToDateTime(String value, IFormatProvider provider) =>
            Convert.ToDateTime(value, provider);

        /// <summary>
        /// The Decimal overloads that follow convert integer types exactly, and true gives 1.
        /// </summary>
        public static Decimal ToDecimal(Boolean value) => Convert.ToDecimal(value);

        public static Decimal ToDecimal(Byte value) => Convert.ToDecimal(value);

        public static Decimal ToDecimal(Decimal value) => Convert.ToDecimal(value);

        /// <summary>
        /// NaN, infinities and magnitudes beyond the Decimal range throw OverflowException.
        /// </summary>
        public static Decimal ToDecimal(Double value) => Convert.ToDecimal(value);

        public static Decimal ToDecimal(Single value) => Convert.ToDecimal(value);

        public static Decimal ToDecimal(Int32 value) => Convert.ToDecimal(value);

        public static Decimal ToDecimal(Int64 value) => Convert.ToDecimal(value);

        /// <summary>
        /// Null or DBNull gives Decimal.Zero; any other object goes to Convert.ToDecimal.
        /// </summary>
        public static Decimal ToDecimal(Object value) =>
            IsDbNull(value) ? Decimal.Zero : Convert.ToDecimal(value);

        [CLSCompliant(false)]
        public static Decimal ToDecimal(SByte value) => Convert.ToDecimal(value);

        public static Decimal ToDecimal(Int16 value) => Convert.ToDecimal(value);

        /// <summary>
        /// Parses with the current culture, so the decimal separator depends on it; a null string
        /// gives 0.
        /// </summary>
        public static Decimal ToDecimal(String value) => Convert.ToDecimal(value);

        [CLSCompliant(false)]
        public static Decimal ToDecimal(UInt32 value) => Convert.ToDecimal(value);

        [CLSCompliant(false)]
        public static Decimal ToDecimal(UInt64 value) => Convert.ToDecimal(value);

        [CLSCompliant(false)]
        public static Decimal ToDecimal(UInt16 value) => Convert.ToDecimal(value);

        public static Decimal ToDecimal(Object value, IFormatProvider provider) =>
            IsDbNull(value) ? Decimal.Zero : Convert.ToDecimal(value, provider);

        public static Decimal ToDecimal(String value, IFormatProvider provider) =>
            Convert.ToDecimal(value, provider);

        /// <summary>
        /// The Double overloads that follow convert integer and decimal inputs to the nearest
        /// representable double, so a large Int64 or Decimal can lose digits.
        /// </summary>
        public static Double ToDouble(Boolean value) => Convert.ToDouble(value);

        public static Double ToDouble(Byte value) => Convert.ToDouble(value);

        public static Double ToDouble(Decimal value) => Convert.ToDouble(value);

        public static Double ToDouble(Double value) => Convert.ToDouble(value);

        public static Double ToDouble(Single value) => Convert.ToDouble(value);

        public static Double ToDouble(Int32 value) => Convert.ToDouble(value);

        public static Double ToDouble(Int64 value) => Convert.ToDouble(value);

        public static Double ToDouble(Object value) =>
            IsDbNull(value) ? 0 : Convert.ToDouble(value);

        [CLSCompliant(false)]
        public static Double ToDouble(SByte value) => Convert.ToDouble(value);

        public static Double ToDouble(Int16 value) => Convert.ToDouble(value);

        /// <summary>
        /// Uses Double.Parse with the current culture, so a null string throws
        /// ArgumentNullException, whereas the Convert-based String overloads here return 0 for
        /// null.
        /// </summary>
        public static Double ToDouble(String value) => Double.Parse(value);

        [CLSCompliant(false)]
        public static Double ToDouble(UInt32 value) => Convert.ToDouble(value);

        [CLSCompliant(false)]
        public static Double ToDouble(UInt64 value) => Convert.ToDouble(value);

        [CLSCompliant(false)]
        public static Double ToDouble(UInt16 value) => Convert.ToDouble(value);

        public static Double ToDouble(Object value, IFormatProvider provider) =>
            IsDbNull(value) ? 0 :
                Convert.ToDouble(value, provider);

        public static Double ToDouble(String value, IFormatProvider provider) =>
            Convert.ToDouble(value, provider);

        /// <summary>
        /// The Int16 overloads that follow throw OverflowException outside -32768 to 32767, and
        /// floating and decimal inputs round ties to even.
        /// </summary>
        public static Int16 ToInt16(Boolean value) => Convert.ToInt16(value);

        public static Int16 ToInt16(Byte value) => Convert.ToInt16(value);

        public static Int16 ToInt16(Char value) => Convert.ToInt16(value);

        public static Int16 ToInt16(Decimal value) => Convert.ToInt16(value);

        public static Int16 ToInt16(Double value) => Convert.ToInt16(value);

        public static Int16 ToInt16(Single value) => Convert.ToInt16(value);

        public static Int16 ToInt16(Int32 value) => Convert.ToInt16(value);

        public static Int16 ToInt16(Int64 value) => Convert.ToInt16(value);

        public static Int16 ToInt16(Object value) =>
            IsDbNull(value) ? (Int16)0 : Convert.ToInt16(value);

        [CLSCompliant(false)]
        public static Int16 ToInt16(SByte value) => Convert.ToInt16(value);

        public static Int16 ToInt16(Int16 value) => Convert.ToInt16(value);

        /// <summary>
        /// Parses in base 10 with the current culture; a null string gives 0.
        /// </summary>
        public static Int16 ToInt16(String value) => Convert.ToInt16(value);

        [CLSCompliant(false)]
        public static Int16 ToInt16(UInt32 value) => Convert.ToInt16(value);

        [CLSCompliant(false)]
        public static Int16 ToInt16(UInt64 value) => Convert.ToInt16(value);

        [CLSCompliant(false)]
        public static Int16 ToInt16(UInt16 value) => Convert.ToInt16(value);

        public static Int16 ToInt16(Object value, IFormatProvider provider) =>
            IsDbNull(value) ? (Int16)0 : Convert.ToInt16(value, provider);

        public static Int16 ToInt16(String value, IFormatProvider provider) =>
            Convert.ToInt16(value, provider);

        /// <summary>
        /// fromBase must be 2, 8, 10 or 16. Outside base 10 the digits are read as a 16-bit
        /// two's-complement pattern, so ("ffff", 16) gives -1 and ("7fff", 16) gives 32767.
        /// </summary>
        public static Int16 ToInt16(String value, Int32 fromBase) =>
            Convert.ToInt16(value, fromBase);

        /// <summary>
        /// The Int32 overloads that follow throw OverflowException outside the Int32 range; true
        /// gives 1.
        /// </summary>
        public static Int32 ToInt32(Boolean value) => Convert.ToInt32(value);

        public static Int32 ToInt32(Byte value) => Convert.ToInt32(value);

        public static Int32 ToInt32(Char value) => Convert.ToInt32(value);

        [System.Security.SecuritySafeCritical]
        public static Int32 ToInt32(Decimal value) => Convert.ToInt32(value);

        /// <summary>
        /// Rounds to the nearest integer with ties to even: 2.5 gives 2, -1.5 gives -2; NaN and
        /// out-of-range values throw OverflowException.
        /// </summary>
        public static Int32 ToInt32(Double value) => Convert.ToInt32(value);

        public static Int32 ToInt32(Single value) => Convert.ToInt32(value);

        public static Int32 ToInt32(Int32 value) => Convert.ToInt32(value);

        public static Int32 ToInt32(Int64 value) => Convert.ToInt32(value);

        /// <summary>
        /// Null or DBNull gives 0; any other object goes to Convert.ToInt32.
        /// </summary>
        public static Int32 ToInt32(Object value) =>
            IsDbNull(value) ? 0 : Convert.ToInt32(value);

        [CLSCompliant(false)]
        public static Int32 ToInt32(SByte value) => Convert.ToInt32(value);

        public static Int32 ToInt32(Int16 value) => Convert.ToInt32(value);

        /// <summary>
        /// A null string gives 0; "12" gives 12, and "1.5" throws FormatException.
        /// </summary>
        public static Int32 ToInt32(String value) => Convert.ToInt32(value);

        [CLSCompliant(false)]
        public static Int32 ToInt32(UInt32 value) => Convert.ToInt32(value);

        [CLSCompliant(false)]
        public static Int32 ToInt32(UInt64 value) => Convert.ToInt32(value);

        [CLSCompliant(false)]
        public static Int32 ToInt32(UInt16 value) => Convert.ToInt32(value);

        public static Int32 ToInt32(Object value, IFormatProvider provider) =>
            IsDbNull(value) ? 0 : Convert.ToInt32(value, provider);

        public static Int32 ToInt32(String value, IFormatProvider provider) =>
            Convert.ToInt32(value, provider);

        public static Int32 ToInt32(String value, Int32 fromBase) =>
            Convert.ToInt32(value);

        public static Int64 ToInt64(Boolean value) => Convert.ToInt32(value);

        public static Int64 ToInt64(Byte value) => Convert.ToInt32(value);

        public static Int64 ToInt64(Char value) => Convert.ToInt32(value);

        /// <summary>
        /// Decimal input rounds ties to even, so 0.5m gives 0 and 1.5m gives 2.
        /// </summary>
        public static Int64 ToInt64(Decimal value) => Convert.ToInt64(value);

        public static Int64 ToInt64(Double value) => Convert.ToInt64(value);

        public static Int64 ToInt64(Single value) => Convert.ToInt64(value);

        public static Int64 ToInt64(Int32 value) => Convert.ToInt64(value);

        public static Int64 ToInt64(Int64 value) => Convert.ToInt64(value);

        /// <summary>
        /// Null or DBNull gives 0L; any other object goes to Convert.ToInt64.
        /// </summary>
        public static Int64 ToInt64(Object value) =>
            IsDbNull(value) ? 0L : Convert.ToInt64(value);

        [CLSCompliant(false)]
        public static Int64 ToInt64(SByte value) => Convert.ToInt64(value);

        public static Int64 ToInt64(Int16 value) => Convert.ToInt64(value);

        public static Int64 ToInt64(String value) => Convert.ToInt64(value);

        [CLSCompliant(false)]
        public static Int64 ToInt64(UInt32 value) => Convert.ToInt64(value);

        [CLSCompliant(false)]
        public static Int64 ToInt64(UInt64 value) => Convert.ToInt64(value);

        [CLSCompliant(false)]
        public static Int64 ToInt64(UInt16 value) => Convert.ToInt64(value);

        public static Int64 ToInt64(Object value, IFormatProvider provider) =>
            IsDbNull(value) ? 0 : Convert.ToInt64(value, provider);

        public static Int64 ToInt64(String value, IFormatProvider provider) =>
            Convert.ToInt64(value, provider);

        public static Int64 ToInt64(String value, Int32 fromBase) =>
            Convert.ToInt64(value);
        /// <summary>
        /// The SByte overloads that follow throw OverflowException outside -128 to 127, so a Byte
        /// of 200 or a Char above 127 throws.
        /// </summary>
        [CLSCompliant(false)]
        public static SByte ToSByte(Boolean value) => Convert.ToSByte(value);

        [CLSCompliant(false)]
        public static SByte ToSByte(Byte value) => Convert.ToSByte(value);

        [CLSCompliant(false)]
        public static SByte ToSByte(Char value) => Convert.ToSByte(value);

        [CLSCompliant(false)]
        public static SByte ToSByte(Decimal value) => Convert.ToSByte(value);

        [CLSCompliant(false)]
        public static SByte ToSByte(Double value) => Convert.ToSByte(value);

        [CLSCompliant(false)]
        public static SByte ToSByte(Single value) => Convert.ToSByte(value);

        [CLSCompliant(false)]
        public static SByte ToSByte(Int32 value) => Convert.ToSByte(value);

        [CLSCompliant(false)]
        public static SByte ToSByte(Int64 value) => Convert.ToSByte(value);

        /// <summary>
        /// Null or DBNull gives 0; any other object goes to Convert.ToSByte.
        /// </summary>
        [CLSCompliant(false)]
        public static SByte ToSByte(Object value)
        {
            return IsDbNull(value) ? (SByte)0 : Convert.ToSByte(value);
        }

        [CLSCompliant(false)]
        public static SByte ToSByte(SByte value) => Convert.ToSByte(value);

        [CLSCompliant(false)]
        public static SByte ToSByte(Int16 value) => Convert.ToSByte(value);

        [CLSCompliant(false)]
        public static SByte ToSByte(String value) => Convert.ToSByte(value);

        [CLSCompliant(false)]
        public static SByte ToSByte(UInt32 value) => Convert.ToSByte(value);

        [CLSCompliant(false)]
        public static SByte ToSByte(UInt64 value) => Convert.ToSByte(value);

        [CLSCompliant(false)]
        public static SByte ToSByte(UInt16 value) => Convert.ToSByte(value);

        [CLSCompliant(false)]
        public static SByte ToSByte(Object value, IFormatProvider provider) =>
            IsDbNull(value) ? (SByte)0 : Convert.ToSByte(value, provider);

        [CLSCompliant(false)]
        public static SByte ToSByte(String value, IFormatProvider provider) =>
            Convert.ToSByte(value, provider);

        [CLSCompliant(false)]
        public static SByte ToSByte(String value, Int32 fromBase) =>
            Convert.ToSByte(value);

        /// <summary>
        /// The Single overloads that follow convert to the nearest float. A Double beyond the float
        /// range becomes infinity instead of throwing.
        /// </summary>
        public static Single ToSingle(Boolean value) => Convert.ToSingle(value);

        public static Single ToSingle(Byte value) => Convert.ToSingle(value);

        public static Single ToSingle(Decimal value) => Convert.ToSingle(value);

        public static Single ToSingle(Double value) => Convert.ToSingle(value);

        public static Single ToSingle(Single value) => Convert.ToSingle(value);

        public static Single ToSingle(Int32 value) => Convert.ToSingle(value);

        public static Single ToSingle(Int64 value) => Convert.ToSingle(value);

        /// <summary>
        /// Null or DBNull gives 0.0F; any other object goes to Convert.ToSingle.
        /// </summary>
        public static Single ToSingle(Object value) =>
            IsDbNull(value) ? 0.0F : Convert.ToSingle(value);

        [CLSCompliant(false)]
        public static Single ToSingle(SByte value) => Convert.ToSingle(value);

        public static Single ToSingle(Int16 value) => Convert.ToSingle(value);

        /// <summary>
        /// Parses with the current culture; a null string gives 0.
        /// </summary>
        public static Single ToSingle(String value) => Convert.ToSingle(value);

        [CLSCompliant(false)]
        public static Single ToSingle(UInt32 value) => Convert.ToSingle(value);

        [CLSCompliant(false)]
        public static Single ToSingle(UInt64 value) => Convert.ToSingle(value);

        [CLSCompliant(false)]
        public static Single ToSingle(UInt16 value) => Convert.ToSingle(value);

        public static Single ToSingle(Object value, IFormatProvider provider) =>
            IsDbNull(value) ? 0.0F : Convert.ToSingle(value, provider);

        public static Single ToSingle(String value, IFormatProvider provider) =>
            Convert.ToSingle(value, provider);

        /// <summary>
        /// The ToString overloads without a provider format with the current culture, so for
        /// example a Double's decimal separator depends on it.
        /// </summary>
        public static String ToString(Boolean value) => Convert.ToString(value);

        public static String ToString(Byte value) => Convert.ToString(value);

        public static String ToString(Char value) => Convert.ToString(value);

        public static String ToString(DateTime value) => Convert.ToString(value);

        public static String ToString(Decimal value) => Convert.ToString(value);

        public static String ToString(Double value) => Convert.ToString(value);

        public static String ToString(Single value) => Convert.ToString(value);

        public static String ToString(Int32 value) => Convert.ToString(value);

        public static String ToString(Int64 value) => Convert.ToString(value);

        /// <summary>
        /// Null or DBNull returns a null reference, while Convert.ToString would return an empty
        /// string for null; callers must handle null.
        /// </summary>
        public static String ToString(Object value) => IsDbNull(value) ? null : Convert.ToString(value);

        [CLSCompliant(false)]
        public static String ToString(SByte value) => Convert.ToString(value);

        public static String ToString(Int16 value) => Convert.ToString(value);

        [CLSCompliant(false)]
        public static String ToString(UInt32 value) => Convert.ToString(value);

        [CLSCompliant(false)]
        public static String ToString(UInt64 value) => Convert.ToString(value);

        [CLSCompliant(false)]
        public static String ToString(UInt16 value) => Convert.ToString(value);

        public static String ToString(Boolean value, IFormatProvider provider) =>
            Convert.ToString(value, provider);

        public static String ToString(Byte value, IFormatProvider provider) =>
            Convert.ToString(value, provider);

        /// <summary>
        /// toBase must be 2, 8, 10 or 16. Example: (10, 2) gives "1010" and (255, 16) gives "ff".
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public static String ToString(Byte value, Int32 toBase) =>
            Convert.ToString(value, toBase);

        public static String ToString(Char value, IFormatProvider provider) =>
            Convert.ToString(value, provider);

        public static String ToString(DateTime value, IFormatProvider provider) =>
            Convert.ToString(value, provider);

        public static String ToString(Decimal value, IFormatProvider provider) =>
            Convert.ToString(value, provider);

        public static String ToString(Double value, IFormatProvider provider) =>
            Convert.ToString(value, provider);

        public static String ToString(Single value, IFormatProvider provider) =>
            Convert.ToString(value, provider);

        public static String ToString(Int32 value, IFormatProvider provider) =>
            Convert.ToString(value, provider);

        /// <summary>
        /// Outside base 10 negative values are written as their 32-bit two's-complement pattern:
        /// (-1, 16) gives "ffffffff" and (10, 2) gives "1010".
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public static String ToString(Int32 value, Int32 toBase) =>
            Convert.ToString(value, toBase);

        public static String ToString(Int64 value, IFormatProvider provider) =>
            Convert.ToString(value, provider);

        [System.Security.SecuritySafeCritical]
        public static String ToString(Int64 value, Int32 toBase) =>
            Convert.ToString(value, toBase);

        /// <summary>
        /// Same null and DBNull rule as ToString(Object), returning null; other values are
        /// formatted with the provider.
        /// </summary>
        public static String ToString(Object value, IFormatProvider provider) =>
            IsDbNull(value) ? null : Convert.ToString(value, provider);

        [CLSCompliant(false)]
        public static String ToString(SByte value, IFormatProvider provider) =>
            Convert.ToString(value, provider);

        public static String ToString(Int16 value, IFormatProvider provider) =>
            Convert.ToString(value, provider);

        /// <summary>
        /// For bases other than 10 a negative Int16 is written as its 16-bit pattern, so (-1, 16)
        /// gives "ffff".
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public static String ToString(Int16 value, Int32 toBase) =>
            Convert.ToString(value, toBase);

        [CLSCompliant(false)]
        public static String ToString(UInt32 value, IFormatProvider provider) =>
            Convert.ToString(value, provider);

        [CLSCompliant(false)]
        public static String ToString(UInt64 value, IFormatProvider provider) =>
            Convert.ToString(value, provider);

        [CLSCompliant(false)]
        public static String ToString(UInt16 value, IFormatProvider provider) =>
            Convert.ToString(value, provider);

        /// <summary>
        /// The UInt16 overloads that follow throw OverflowException for negative values and for
        /// values above 65535.
        /// </summary>
        [CLSCompliant(false)]
        public static UInt16 ToUInt16(Boolean value) => Convert.ToUInt16(value);

        [CLSCompliant(false)]
        public static UInt16 ToUInt16(Byte value) => Convert.ToUInt16(value);

        [CLSCompliant(false)]
        public static UInt16 ToUInt16(Char value) => Convert.ToUInt16(value);

        [CLSCompliant(false)]
        public static UInt16 ToUInt16(Decimal value) => Convert.ToUInt16(value);

        [CLSCompliant(false)]
        public static UInt16 ToUInt16(Double value) => Convert.ToUInt16(value);

        [CLSCompliant(false)]
        public static UInt16 ToUInt16(Single value) => Convert.ToUInt16(value);

        [CLSCompliant(false)]
        public static UInt16 ToUInt16(Int32 value) => Convert.ToUInt16(value);

        [CLSCompliant(false)]
        public static UInt16 ToUInt16(Int64 value) => Convert.ToUInt16(value);

        /// <summary>
        /// Null or DBNull gives 0; any other object goes to Convert.ToUInt16.
        /// </summary>
        [CLSCompliant(false)]
        public static UInt16 ToUInt16(Object value) =>
            IsDbNull(value) ? (UInt16)0 : Convert.ToUInt16(value);

        [CLSCompliant(false)]
        public static UInt16 ToUInt16(SByte value) => Convert.ToUInt16(value);

        [CLSCompliant(false)]
        public static UInt16 ToUInt16(Int16 value) => Convert.ToUInt16(value);

        [CLSCompliant(false)]
        public static UInt16 ToUInt16(String value) => Convert.ToUInt16(value);

        [CLSCompliant(false)]
        public static UInt16 ToUInt16(UInt32 value) => Convert.ToUInt16(value);

        [CLSCompliant(false)]
        public static UInt16 ToUInt16(UInt64 value) => Convert.ToUInt16(value);

        [CLSCompliant(false)]
        public static UInt16 ToUInt16(UInt16 value) => Convert.ToUInt16(value);

        [CLSCompliant(false)]
        public static UInt16 ToUInt16(Object value, IFormatProvider provider) =>
            IsDbNull(value) ? (UInt16)0 : Convert.ToUInt16(value, provider);

        [CLSCompliant(false)]
        public static UInt16 ToUInt16(String value, IFormatProvider provider) =>
            Convert.ToUInt16(value, provider);

        /// <summary>
        /// fromBase must be 2, 8, 10 or 16; ("ffff", 16) gives 65535.
        /// </summary>
        [CLSCompliant(false)]
        public static UInt16 ToUInt16(String value, Int32 fromBase) =>
            Convert.ToUInt16(value, fromBase);

        /// <summary>
        /// The UInt32 overloads that follow throw OverflowException for negative values, so an
        /// Int32 of -1 throws rather than wrapping to 4294967295.
        /// </summary>
        [CLSCompliant(false)]
        public static UInt32 ToUInt32(Boolean value) => Convert.ToUInt32(value);

        [CLSCompliant(false)]
        public static UInt32 ToUInt32(Byte value) => Convert.ToUInt32(value);

        [CLSCompliant(false)]
        public static UInt32 ToUInt32(Char value) => Convert.ToUInt32(value);

        [CLSCompliant(false)]
        public static UInt32 ToUInt32(Decimal value) => Convert.ToUInt32(value);

        [CLSCompliant(false)]
        public static UInt32 ToUInt32(Double value) => Convert.ToUInt32(value);

        [CLSCompliant(false)]
        public static UInt32 ToUInt32(Single value) => Convert.ToUInt32(value);

        [CLSCompliant(false)]
        public static UInt32 ToUInt32(Int32 value) => Convert.ToUInt32(value);

        [CLSCompliant(false)]
        public static UInt32 ToUInt32(Int64 value) => Convert.ToUInt32(value);

        /// <summary>
        /// Null or DBNull gives 0; any other object goes to Convert.ToUInt32.
        /// </summary>
        [CLSCompliant(false)]
        public static UInt32 ToUInt32(Object value) =>
            IsDbNull(value) ? 0 : Convert.ToUInt32(value);

        [CLSCompliant(false)]
        public static UInt32 ToUInt32(SByte value) => Convert.ToUInt32(value);

        [CLSCompliant(false)]
        public static UInt32 ToUInt32(Int16 value) => Convert.ToUInt32(value);

        [CLSCompliant(false)]
        public static UInt32 ToUInt32(String value) => Convert.ToUInt32(value);

        [CLSCompliant(false)]
        public static UInt32 ToUInt32(UInt32 value) => Convert.ToUInt32(value);

        [CLSCompliant(false)]
        public static UInt32 ToUInt32(UInt64 value) => Convert.ToUInt32(value);

        [CLSCompliant(false)]
        public static UInt32 ToUInt32(UInt16 value) => Convert.ToUInt32(value);

        [CLSCompliant(false)]
        public static UInt32 ToUInt32(Object value, IFormatProvider provider) =>
            IsDbNull(value) ? 0 : Convert.ToUInt32(value, provider);

        [CLSCompliant(false)]
        public static UInt32 ToUInt32(String value, IFormatProvider provider) =>
            Convert.ToUInt32(value, provider);

        [CLSCompliant(false)]
        public static UInt32 ToUInt32(String value, Int32 fromBase) =>
            Convert.ToUInt32(value, fromBase);

        /// <summary>
        /// The UInt64 overloads that follow throw OverflowException for negative values; floating
        /// and decimal inputs round ties to even.
        /// </summary>
        [CLSCompliant(false)]
        public static UInt64 ToUInt64(Boolean value) => Convert.ToUInt64(value);

        [CLSCompliant(false)]
        public static UInt64 ToUInt64(Byte value) => Convert.ToUInt64(value);

        [CLSCompliant(false)]
        public static UInt64 ToUInt64(Char value) => Convert.ToUInt64(value);

        [CLSCompliant(false)]
        public static UInt64 ToUInt64(Decimal value) => Convert.ToUInt64(value);

        [CLSCompliant(false)]
        public static UInt64 ToUInt64(Double value) => Convert.ToUInt64(value);

        [CLSCompliant(false)]
        public static UInt64 ToUInt64(Single value) => Convert.ToUInt64(value);

        [CLSCompliant(false)]
        public static UInt64 ToUInt64(Int32 value) => Convert.ToUInt64(value);

        [CLSCompliant(false)]
        public static UInt64 ToUInt64(Int64 value) => Convert.ToUInt64(value);

        /// <summary>
        /// Null or DBNull gives 0UL; any other object goes to Convert.ToUInt64.
        /// </summary>
        [CLSCompliant(false)]
        public static UInt64 ToUInt64(Object value) =>
            IsDbNull(value) ? 0UL : Convert.ToUInt64(value);

        [CLSCompliant(false)]
        public static UInt64 ToUInt64(SByte value) => Convert.ToUInt64(value);

        [CLSCompliant(false)]
        public static UInt64 ToUInt64(Int16 value) => Convert.ToUInt64(value);

        [CLSCompliant(false)]
        public static UInt64 ToUInt64(String value) => Convert.ToUInt64(value);

        [CLSCompliant(false)]
        public static UInt64 ToUInt64(UInt32 value) => Convert.ToUInt64(value);

        [CLSCompliant(false)]
        public static UInt64 ToUInt64(UInt64 value) => Convert.ToUInt64(value);

        [CLSCompliant(false)]
        public static UInt64 ToUInt64(UInt16 value) => Convert.ToUInt64(value);

        [CLSCompliant(false)]
        public static UInt64 ToUInt64(Object value, IFormatProvider provider) =>
            IsDbNull(value) ? 0UL : Convert.ToUInt64(value, provider);

        [CLSCompliant(false)]
        public static UInt64 ToUInt64(String value, IFormatProvider provider) =>
            Convert.ToUInt64(value, provider);

        /// <summary>
        /// fromBase must be 2, 8, 10 or 16; ("ffffffffffffffff", 16) gives UInt64.MaxValue, and a
        /// null string gives 0.
        /// </summary>
        [CLSCompliant(false)]
        public static UInt64 ToUInt64(String value, Int32 fromBase) =>
            Convert.ToUInt64(value, fromBase);
    }
}
