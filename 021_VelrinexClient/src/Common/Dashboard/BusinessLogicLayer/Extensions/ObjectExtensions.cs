/*
 * Turns any value into text for an SQL statement: null gives an empty string, a DateTime is
 * written as year-month-day then 24-hour hour:minute:second, and anything else uses its own
 * ToString.
 */
using System;

namespace Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Extensions
{
    public static class ObjectExtensions
    {
        public static string ToSqlString(this object obj)
        {
            switch (obj)
            {
                case null:
                    return String.Empty;
                default:
                {
                    if (obj.GetType() == typeof(DateTime))
                    {
                        return ((DateTime)obj).ToString(@"yyyy-MM-dd HH:mm:ss");
                    }

                    return obj.ToString();
                }
            }
        }
    }
}
