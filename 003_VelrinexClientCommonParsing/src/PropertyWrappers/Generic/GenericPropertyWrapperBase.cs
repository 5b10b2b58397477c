/*
 * Base for untyped properties whose raw value comes from a wrapper object of type TWrapper. A
 * derived class builds a PropertyWrapperBase<object, TWrapper> and gives it either
 * ParseObjValuesByWrapper or ParseObjValuesByValue as its parse callback. Each parse first records
 * the detected Type, then converts the value's string form with DefaultConverters into one boxed
 * type per GenericPropertyTypes group. The typed Value* getters read Value back. They cast
 * directly when the boxed type matches; otherwise they convert through the *Safe extensions, but
 * only when Type.IsNumeric() holds. UseSafeConverters decides whether bad input gives defaults and
 * warnings or exceptions.
 */
using System;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing.PropertyWrappers.Generic.Instruments;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Utils;

namespace Velrinex.Client.Common.Parsing.PropertyWrappers.Generic
{
    public abstract class GenericPropertyWrapperBase<TWrapper>
        where TWrapper : class
    {
        /// <summary>
        /// Defaults to true, so a new instance returns converter defaults and logs warnings instead
        /// of throwing; the value is also pushed to PropertyWrapper.UseSafeMode at every parse.
        /// </summary>
        private bool _useSafeConverters = true;
        private PropertyWrapperBase<object, TWrapper> _propertyWrapper;
        /// <summary>
        /// Only the two parse methods assign this, so before the first parse it holds the enum's
        /// default value.
        /// </summary>
        private GenericPropertyTypes _type;

        protected abstract object ExtractObjValue(TWrapper property);

        /// <summary>
        /// Only the by-wrapper determinator is set here; the by-value one stays null and falls back
        /// to inference from the value.
        /// </summary>
        protected GenericPropertyWrapperBase(Func<TWrapper, GenericPropertyTypes> typeDeterminatorFunc)
        {
            TypeDeterminatorByWrapperFunc = typeDeterminatorFunc;
        }

        protected GenericPropertyWrapperBase(Func<object, GenericPropertyTypes> typeDeterminatorFunc)
        {
            TypeDeterminatorByValueFunc = typeDeterminatorFunc;
        }

        private GenericPropertyWrapperBase(PropertyWrapperBase<object, TWrapper> propertyWrapper, Func<TWrapper, GenericPropertyTypes> typeDeterminatorFunc)
        {
            PropertyWrapper = propertyWrapper;
            TypeDeterminatorByWrapperFunc = typeDeterminatorFunc;
        }

        public bool UseSafeConverters
        {
            get { return _useSafeConverters; }
            set { _useSafeConverters = value; }
        }

        public PropertyWrapperBase<object, TWrapper> PropertyWrapper
        {
            get { return _propertyWrapper; }
            protected set { _propertyWrapper = value; }
        }

        /// <summary>
        /// Reads and writes go straight to PropertyWrapper, so the derived constructor must assign
        /// it before Value or any typed getter is used.
        /// </summary>
        public object Value
        {
            get { return PropertyWrapper.Value; }
            set { PropertyWrapper.Value = value; }
        }

        public GenericPropertyTypes Type
        {
            get { return _type; }
            private set { _type = value; }
        }
        
        /// <summary>
        /// Returns null when Value is null rather than an empty string.
        /// </summary>
        public string ValueString
        {
            get
            {
                var val = Value;
                return val?.ToString();
            }
        }

        /// <summary>
        /// Uses a plain cast with no parsing, so a value stored as a string gives null here.
        /// </summary>
        public DateTime? ValueDateTime
        {
            get { return Value as DateTime?; }
        }

        public TimeSpan? ValueTimeSpan
        {
            get { return Value as TimeSpan?; }
        }

        /// <summary>
        /// A Byte-typed property is stored by the int converter, so this cast misses and the
        /// numeric conversion path does the work.
        /// </summary>
        public byte? ValueByte
        {
            get
            {
                var res = Value as byte?;
                if (res.HasValue)
                {
                    return res.Value;
                }

                if (!Type.IsNumeric())
                {
                    return null;
                }
                
                return Value.ToNullableByteSafe();
            }
        }

        public sbyte? ValueSByte
        {
            get
            {
                var res = Value as sbyte?;
                if (res.HasValue)
                {
                    return res.Value;
                }
                
                if (!Type.IsNumeric())
                {
                    return null;
                }
                
                return Value.ToNullableSByteSafe();
            }
        }

        /// <summary>
        /// As with the byte getter, UInt16 values are stored through the int converter, so the
        /// fallback conversion is what normally produces the result.
        /// </summary>
        public ushort? ValueUInt16
        {
            get
            {
                var res = Value as ushort?;
                if (res.HasValue)
                {
                    return res.Value;
                }
                
                if (!Type.IsNumeric())
                {
                    return null;
                }
                
                return Value.ToNullableUInt16Safe();
            }
        }

        /// <summary>
        /// UInt32 values are parsed with the long converter, so the boxed value is a long and this
        /// getter relies on ToNullableUInt32Safe.
        /// </summary>
        public uint? ValueUInt32
        {
            get
            {
                var res = Value as uint?;
                if (res.HasValue)
                {
                    return res.Value;
                }
                
                if (!Type.IsNumeric())
                {
                    return null;
                }
                
                return Value.ToNullableUInt32Safe();
            }
        }

        /// <summary>
        /// UInt64 values are parsed as decimal, so the direct ulong cast misses and the conversion
        /// handles them.
        /// </summary>
        public ulong? ValueUInt64
        {
            get
            {
                var res = Value as ulong?;
                if (res.HasValue)
                {
                    return res.Value;
                }

                if (!Type.IsNumeric())
                {
                    return null;
                }
                
                return Value.ToNullableUInt64Safe();
            }
        }

        public short? ValueInt16
        {
            get
            {
                var res = Value as short?;
                if (res.HasValue)
                {
                    return res.Value;
                }
                
                if (!Type.IsNumeric())
                {
                    return null;
                }
                
                return Value.ToNullableInt16Safe();
            }
        }

        /// <summary>
        /// The direct cast succeeds for Int32, Int16, UInt16, Byte and SByte types, because all
        /// five are parsed by the int converter.
        /// </summary>
        public int? ValueInt32
        {
            get
            {
                var res = Value as int?;
                if (res.HasValue)
                {
                    return res.Value;
                }
                
                if (!Type.IsNumeric())
                {
                    return null;
                }
                
                return Value.ToNullableInt32Safe();
            }
        }

        /// <summary>
        /// Int64 and UInt32 values are stored as long, so this cast succeeds directly for both.
        /// </summary>
        public long? ValueInt64
        {
            get
            {
                var res = Value as long?;
                if (res.HasValue)
                {
                    return res.Value;
                }

                if (!Type.IsNumeric())
                {
                    return null;
                }
                
                return Value.ToNullableInt64Safe();
            }
        }

        /// <summary>
        /// Decimal and UInt64 types are both stored as decimal, so this cast succeeds for either.
        /// </summary>
        public decimal? ValueDecimal
        {
            get
            {
                var res = Value as decimal?;
                if (res.HasValue)
                {
                    return res.Value;
                }
                
                if (!Type.IsNumeric())
                {
                    return null;
                }
                
                return Value.ToNullableDecimalSafe();
            }
        }

        public double? ValueDouble
        {
            get
            {
                var res = Value as double?;
                if (res.HasValue)
                {
                    return res.Value;
                }
                
                if (!Type.IsNumeric())
                {
                    return null;
                }
                
                return Value.ToNullableDoubleSafe();
            }
        }

        /// <summary>
        /// For a Double-typed property the boxed double fails the float cast; the value then
        /// reaches ToNullableSingleSafe only if IsNumeric accepts the type.
        /// </summary>
        public float? ValueFloat
        {
            get
            {
                var res = Value as float?;
                if (res.HasValue)
                {
                    return res.Value;
                }
                
                if (!Type.IsNumeric())
                {
                    return null;
                }
                
                return Value.ToNullableSingleSafe();
            }
        }

        private Func<object, GenericPropertyTypes> _typeDeterminatorByValueFunc;
        
        public Func<object, GenericPropertyTypes> TypeDeterminatorByValueFunc {
            get { return _typeDeterminatorByValueFunc; }
            set { _typeDeterminatorByValueFunc = value; }
        }
        
        /// <summary>
        /// A null function falls back to inferring the type from the value itself.
        /// </summary>
        private GenericPropertyTypes DetermineTypeByValueImpl(object value)
        {
            var x = TypeDeterminatorByValueFunc;
            return x == null ? GenericPropertyTypesHelpers.GetGenericPropertyType(value) : x(value);
        }
        
        /// <summary>
        /// Type must be set before ParseObjValuesImpl runs, because that method switches on it.
        /// </summary>
        protected object ParseObjValuesByValue(object value)
        {
            Type = DetermineTypeByValueImpl(value);
            return ParseObjValuesImpl(value);
        }
        
        private Func<TWrapper, GenericPropertyTypes> _typeDeterminatorByWrapperFunc;

        public Func<TWrapper, GenericPropertyTypes> TypeDeterminatorByWrapperFunc
        {
            get { return _typeDeterminatorByWrapperFunc; }
            set { _typeDeterminatorByWrapperFunc = value; }
        }
        
        private GenericPropertyTypes DetermineTypeByWrapperImpl(TWrapper wrapper, object value)
        {
            // The ?? applies only when no function is set; a function's result is always used,
            // even Unknown.
            return TypeDeterminatorByWrapperFunc?.Invoke(wrapper) ?? GenericPropertyTypesHelpers.GetGenericPropertyType(value);
        }
        
        /// <summary>
        /// The raw value is extracted first because both type inference and conversion need it.
        /// </summary>
        protected object ParseObjValuesByWrapper(TWrapper property)
        {
            var obj = ExtractObjValue(property);
            Type = DetermineTypeByWrapperImpl(property, obj);
            return ParseObjValuesImpl(obj);
        }
        
        /// <summary>
        /// Turns the value into text, then picks a converter by Type. With UseSafeConverters set,
        /// each converter gets a default value; otherwise the strict converter is used.
        /// </summary>
        private object ParseObjValuesImpl(object value)
        {
            object result = null;
            string strVal;
            
            switch (value)
            {
                case null:
                    strVal = null;
                    break;
                default:
                    strVal = value.ToString();
                    break;
            }

            // Null, empty or whitespace text, such as "  ", returns null before Type is checked,
            // so no warning or exception is raised for it.
            if (string.IsNullOrWhiteSpace(strVal))
            {
                return null;
            }

            // Copies the current flag each time, so a change made after construction applies from
            // the next parse.
            this.PropertyWrapper.UseSafeMode = UseSafeConverters;
            switch (Type)
            {
                // UInt32 shares the long converter because its maximum, 4294967295, is above int's
                // maximum of 2147483647.
                case GenericPropertyTypes.UInt32:
                case GenericPropertyTypes.Int64:
                {
                    var x = UseSafeConverters ? DefaultConverters.ConvertLongSafe(0L)(strVal) : DefaultConverters.ConvertLong()(strVal);
                    result = x;
                }
                    break;
                case GenericPropertyTypes.Boolean:
                {
                    var x = UseSafeConverters ? DefaultConverters.ConvertBoolSafe(false)(strVal) : DefaultConverters.ConvertBool()(strVal);
                    result = x;
                }
                    break;
                // Every type here fits in int; Byte's 255 and UInt16's 65535 are both within int
                // range.
                case GenericPropertyTypes.Byte:
                case GenericPropertyTypes.SByte:
                case GenericPropertyTypes.UInt16:
                case GenericPropertyTypes.Int16:
                case GenericPropertyTypes.Int32:
                {
                    var x = UseSafeConverters ? DefaultConverters.ConvertIntSafe(0)(strVal) : DefaultConverters.ConvertInt()(strVal);
                    result = x;
                }
                    break;
                case GenericPropertyTypes.TimeSpan:
                {
                    var x = UseSafeConverters ? DefaultConverters.ConvertTimeSpanSafe(new TimeSpan())(strVal) : DefaultConverters.ConvertTimeSpan()(strVal);
                    result = x;
                }
                    break;
                case GenericPropertyTypes.String:
                {
                    var x = UseSafeConverters ? DefaultConverters.ConvertStringSafe("")(strVal) : DefaultConverters.ConvertString()(strVal);
                    result = x;
                }
                    break;
                case GenericPropertyTypes.Double:
                {
                    var x = UseSafeConverters ? DefaultConverters.ConvertDoubleSafe(0)(strVal) : DefaultConverters.ConvertDouble()(strVal);
                    result = x;
                }
                    break;
                // UInt64 goes through decimal because its maximum, 18446744073709551615, is above
                // long's maximum.
                case GenericPropertyTypes.UInt64:
                case GenericPropertyTypes.Decimal:
                {
                    var x = UseSafeConverters ? DefaultConverters.ConvertDecimalSafe(0)(strVal) : DefaultConverters.ConvertDecimal()(strVal);
                    result = x;
                }
                    break;
                case GenericPropertyTypes.Float:
                {
                    var x = UseSafeConverters ? DefaultConverters.ConvertFloatSafe(0)(strVal) : DefaultConverters.ConvertFloat()(strVal);
                    result = x;
                }
                    break;
                case GenericPropertyTypes.DateTime:
                {
                    var x = UseSafeConverters ? DefaultConverters.ConvertDateTimeSafe(new DateTime())(strVal) : DefaultConverters.ConvertDateTime()(strVal);
                    result = x;
                }
                    break;
                // In safe mode a warning is logged and result stays null; otherwise the exception
                // returned by Log.Error is thrown.
                case GenericPropertyTypes.Unknown:
                {
                    // value cannot be null here, because null values returned early, so GetType is
                    // always callable.
                    var msg = string.Format(Strings.GenericPropertyWrapperBase_ParseObjValuesByWrapper_UNKNOWN_TYPE, value, value.GetType().Name);

                    if (UseSafeConverters)
                    {
                        Log.Warn(this, msg, null, Strings.GenericPropertyWrapperBase_ParseObjValuesByWrapper_ERROR);
                    }
                    else
                    {
                        throw Log.Error(this, new ArgumentOutOfRangeException(msg), Strings.GenericPropertyWrapperBase_ParseObjValuesByWrapper_ERROR);
                    }
                }
                    break;
                // NumericStart, NumericEnd and any unlisted value get the same warn-or-throw
                // handling as Unknown, with a different message.
                case GenericPropertyTypes.NumericStart:
                case GenericPropertyTypes.NumericEnd:
                default:
                {
                    var msg = string.Format(Strings.GenericPropertyWrapperBase_ParseObjValuesByWrapper_NumericStart_NumericEnd, value, value.GetType().Name);
                    if (UseSafeConverters)
                    {
                        Log.Warn(this, msg, null, Strings.GenericPropertyWrapperBase_ParseObjValuesByWrapper_ERROR);
                    }
                    else
                    {
                        throw Log.Error(this, new ArgumentOutOfRangeException(msg), Strings.GenericPropertyWrapperBase_ParseObjValuesByWrapper_ERROR);
                    }
                }
                    break;
            }

            // After the warning paths, result is still null.
            return result;
        }
    }
}
