using System;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Basics.ReportPrinting
{
    public static class FieldTypeExtensions
    {
        /// <summary>
        /// Any field type the switch does not list, including enum members added later, maps to
        /// string. A new numeric or binary type has to be added here to get its own .NET type.
        /// </summary>
        extension(eFieldType type)
        {
            /// <summary>
            /// The .NET type that holds a value of this field type.
            /// </summary>
            public Type NetUnderlyingType => type switch
            {
                eFieldType.Boolean => typeof(bool),
                eFieldType.SmallInt => typeof(short),
                eFieldType.Integer => typeof(int),
                eFieldType.Double => typeof(double),
                eFieldType.DateTime or eFieldType.Date => typeof(DateTime),
                eFieldType.Time or eFieldType.TimeSpan => typeof(TimeSpan),
                eFieldType.GUID => typeof(Guid),
                eFieldType.Blob or eFieldType.Image => typeof(byte[]),
                _ => typeof(string)
            };
        }
    }
}
