/*
 * Maps each ParamType member to the LlParamType member of the same name, the inverse of
 * LlParamTypeExtensions.ToParamType; for example, ParamType.Barcode converts to
 * LlParamType.Barcode and back unchanged.
 */
using System;
using evrilix.Reporting;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public static class ParamTypeExtensions
    {
        public static LlParamType ToLlParamType(this ParamType type)
        {
            switch (type)
            {
                case ParamType.Double:
                    return LlParamType.Double;
                case ParamType.Date:
                    return LlParamType.Date;
                case ParamType.String:
                    return LlParamType.String;
                case ParamType.Bool:
                    return LlParamType.Bool;
                case ParamType.Drawing:
                    return LlParamType.Drawing;
                case ParamType.Barcode:
                    return LlParamType.Barcode;
                case ParamType.All:
                    return LlParamType.All;
                // Values outside the seven handled members are rejected with
                // ArgumentOutOfRangeException instead of being passed on, naming the parameter and
                // including the value.
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
