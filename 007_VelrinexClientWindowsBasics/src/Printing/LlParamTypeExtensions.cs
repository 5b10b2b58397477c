/*
 * Converts each LlParamType member to the ParamType member of the same name.
 * ParamTypeExtensions.ToLlParamType does the reverse, so a value survives a round trip: for
 * example, LlParamType.Date becomes ParamType.Date and back again.
 */
using System;
using evrilix.Reporting;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public static class LlParamTypeExtensions
    {
        public static ParamType ToParamType(this LlParamType paramType)
        {
            switch (paramType)
            {
                case LlParamType.Double:
                    return ParamType.Double;
                case LlParamType.Date:
                    return ParamType.Date;
                case LlParamType.String:
                    return ParamType.String;
                case LlParamType.Bool:
                    return ParamType.Bool;
                case LlParamType.Drawing:
                    return ParamType.Drawing;
                case LlParamType.Barcode:
                    return ParamType.Barcode;
                case LlParamType.All:
                    return ParamType.All;
                // Any value outside the seven named members, such as an integer cast to
                // LlParamType, ends here in an ArgumentOutOfRangeException that carries the
                // offending value.
                default:
                    throw new ArgumentOutOfRangeException(nameof(paramType), paramType, null);
            }
        }
    }
}
