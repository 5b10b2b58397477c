/*
 * Classifies values into GenericPropertyTypes: CLR types go through a fixed lookup table, and
 * Json.NET tokens go through a switch on their token kind. Unsupported inputs are logged as
 * warnings and reported as Unknown. The object overload defers to the Type overload, and IsNumeric
 * works on the enum's integer value.
 */
using System;
using System.Collections.Generic;

using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils.Helpers;

using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Common.Parsing.PropertyWrappers.Generic.Instruments
{
    public static class GenericPropertyTypesHelpers
    {
        private static readonly Type Type = typeof(GenericPropertyTypesHelpers);

        /// <summary>
        /// Keys are matched by exact Type, so typeof(int?) or an enum type is not found here; the
        /// object overload still maps a boxed nullable int, since GetType on it yields int.
        /// </summary>
        private static readonly Dictionary<Type, GenericPropertyTypes> GenericTypesDictionary = 
            new Dictionary<Type, GenericPropertyTypes>
            {
                { typeof(byte),   GenericPropertyTypes.Byte   },
                { typeof(sbyte),  GenericPropertyTypes.SByte  },

                { typeof(ushort), GenericPropertyTypes.UInt16 },
                { typeof(uint),   GenericPropertyTypes.UInt32 },
                { typeof(ulong),  GenericPropertyTypes.UInt64 },

                { typeof(short),  GenericPropertyTypes.Int16  },
                { typeof(int),    GenericPropertyTypes.Int32  },
                { typeof(long),   GenericPropertyTypes.Int64  },

                { typeof(decimal), GenericPropertyTypes.Decimal },
                { typeof(double),  GenericPropertyTypes.Double  },
                { typeof(float),   GenericPropertyTypes.Float   },

                { typeof(DateTime), GenericPropertyTypes.DateTime },
                { typeof(TimeSpan), GenericPropertyTypes.TimeSpan },

                { typeof(bool),   GenericPropertyTypes.Boolean },

                { typeof(string), GenericPropertyTypes.String  },
            };

        /// <summary>
        /// Tests the enum's underlying value for 2 through 12 inclusive, so the answer depends on
        /// member order in the enum: a value of 2 counts as numeric, while 1 or 13 does not.
        /// </summary>
        public static bool IsNumeric(this GenericPropertyTypes genericPropertyType) => 
            (int)genericPropertyType > 1 && (int)genericPropertyType < 13;

        /// <summary>
        /// A null instance gives a null Type, which returns Unknown without logging.
        /// </summary>
        public static GenericPropertyTypes GetGenericPropertyType(this object instance) => 
            GetGenericPropertyType(instance?.GetType());
        
        public static GenericPropertyTypes GetGenericPropertyType(this Type type)
        {
            if (type == null)
                return GenericPropertyTypes.Unknown;

            var resultType = GenericTypesDictionary.TryFetchValue(type,
                                                                  GenericPropertyTypes.Unknown);

            // Logs whenever the result equals the enum's zero value; the result is returned either
            // way.
            if (resultType == default(GenericPropertyTypes))
                Log.Warn(Type, $"GetGenericPropertyType: WTF?! Unknown/Unsupported Type Encountered: '{type}'");

            return resultType;
        }

        public static GenericPropertyTypes GetGenericPropertyType(this JToken jToken)
        {
            switch (jToken.Type)
            {
                // JSON null and undefined are expected cases and return Unknown without a warning,
                // unlike the unsupported kinds below.
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return GenericPropertyTypes.Unknown;

                // Every JSON integer is reported as Int64 regardless of its magnitude.
                case JTokenType.Integer: return GenericPropertyTypes.Int64;
                case JTokenType.Float: return GenericPropertyTypes.Float;
                case JTokenType.TimeSpan: return GenericPropertyTypes.TimeSpan;
                case JTokenType.Boolean: return GenericPropertyTypes.Boolean;

                case JTokenType.String:
                // Guid and Uri tokens are classed as strings.
                case JTokenType.Guid:
                case JTokenType.Uri:
                    return GenericPropertyTypes.String;

                case JTokenType.Date: return GenericPropertyTypes.DateTime;

                // Containers, raw and byte tokens, comments, properties and any kind not listed
                // all log a warning and return Unknown.
                case JTokenType.Raw:
                case JTokenType.Array:
                case JTokenType.Constructor:
                case JTokenType.Object:
                case JTokenType.Bytes:
                case JTokenType.Comment:
                case JTokenType.Property:
                default:
                    Log.Warn(Type, $"GetGenericPropertyType: WTF?! Unknown/Unsupported Type Encountered: '{jToken.Type}'");

                    return GenericPropertyTypes.Unknown;
            }
        }
    }
}
