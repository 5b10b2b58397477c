/*
 * Gives plugin code a null marker that acts like System.DBNull: each IConvertible conversion
 * returns the target's zero or empty value instead of throwing, Value hands back the framework's
 * DBNull.Value singleton, and an implicit conversion lets an instance go wherever System.DBNull is
 * expected.
 */
using System;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils.Types;

namespace Velrinex.Client.Windows.DataLayer
{
    [UsedByPlugins]
    public class DBNull : IDBNull, IDBNullBase, IConvertible
    {
        public TypeCode GetTypeCode()
        {
            return TypeCode.DBNull;
        }

        /// <summary>
        /// This and the conversions below return zero values (false, 0, '\0', default DateTime), so
        /// Convert.ToInt32 on an instance gives 0 rather than an exception.
        /// </summary>
        public bool ToBoolean(IFormatProvider? provider)
        {
            return false;
        }

        public byte ToByte(IFormatProvider? provider)
        {
            return 0;
        }

        public char ToChar(IFormatProvider? provider)
        {
            return '\0';
        }

        public DateTime ToDateTime(IFormatProvider? provider)
        {
            return default;
        }

        public decimal ToDecimal(IFormatProvider? provider)
        {
            return decimal.Zero;
        }

        public double ToDouble(IFormatProvider? provider)
        {
            return 0.0;
        }

        public short ToInt16(IFormatProvider? provider)
        {
            return 0;
        }

        public int ToInt32(IFormatProvider? provider)
        {
            return 0;
        }

        public long ToInt64(IFormatProvider? provider)
        {
            return 0L;
        }

        public sbyte ToSByte(IFormatProvider? provider)
        {
            return 0;
        }

        public float ToSingle(IFormatProvider? provider)
        {
            return 0f;
        }

        public string ToString(IFormatProvider? provider)
        {
            return string.Empty;
        }

        /// <summary>
        /// Unlike the typed conversions, this returns null for any requested type, value types
        /// included.
        /// </summary>
        public object ToType(Type conversionType, IFormatProvider? provider)
        {
            return null;
        }

        public ushort ToUInt16(IFormatProvider? provider)
        {
            return 0;
        }

        public uint ToUInt32(IFormatProvider? provider)
        {
            return 0u;
        }

        public ulong ToUInt64(IFormatProvider? provider)
        {
            return 0uL;
        }

        public object Value { get => global::System.DBNull.Value; }

        /// <summary>
        /// The cast cannot fail because Value is always the System.DBNull singleton.
        /// </summary>
        public static implicit operator global::System.DBNull(DBNull dbNull)
        {
            return (global::System.DBNull)dbNull.Value;
        }

        public override string ToString()
        {
            return string.Empty;
        }
    }
}
