// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): which summaries a column
// of a given field type can compute.
using System;

namespace DevExpress.Data
{
    public static class SummaryItemTypeHelper
    {
        /// <summary>
        /// Count fits every type; Sum and Average need a numeric type; Min and Max need values that
        /// can be compared. A nullable type is judged by its underlying type.
        /// </summary>
        public static bool CanApplySummary(SummaryItemType itemType, Type objectType)
        {
            if (itemType == SummaryItemType.None)
                return false;
            if (itemType == SummaryItemType.Count)
                return true;
            if (objectType == null)
                return false;
            Type type = Nullable.GetUnderlyingType(objectType) ?? objectType;
            switch (itemType)
            {
                case SummaryItemType.Sum:
                case SummaryItemType.Average:
                    return IsNumeric(type);
                default:
                    return typeof(IComparable).IsAssignableFrom(type);
            }
        }

        private static bool IsNumeric(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }
    }
}
