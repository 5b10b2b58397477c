/*
 * Wraps the source a KPI tile's value comes from, lists the choices with readable labels, and
 * defaults to SQL.
 */
using System.Collections.Generic;
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
    public class KpiTileSourceWrapper : EnumerableWrapper<KpiTileSource>
    {
        public KpiTileSourceWrapper ()
        {
            this.Type = KpiTileSource.Sql;
        }

        /// <summary>
        /// Returns DatabaseObject, Lua and Sql in that order, and appends None last unless
        /// allowNone is false. For example, GetAllKpiSourceSettings(false) yields three items,
        /// while the default call yields four.
        /// </summary>
        public static IEnumerable<KpiTileSourceWrapper> GetAllKpiSourceSettings(bool allowNone = true)
        {
            // Built from enum values through the implicit conversion, and this order is the
            // display order.
            List<KpiTileSourceWrapper> sources = new List<KpiTileSourceWrapper>{
                KpiTileSource.DatabaseObject,
                KpiTileSource.Lua,
                KpiTileSource.Sql
            };

            if (allowNone)
            {
                sources.Add(KpiTileSource.None);

            }

            return sources;
        }

        public override string ToString() {
            KpiTileSource source = this.Type;

            if (source == KpiTileSource.Sql)
            {
                return "SQL query result";
            }
            else if (source == KpiTileSource.Lua)
            {
                return "Lua code result";
            }
            else if (source == KpiTileSource.DatabaseObject)
            {
                return "Value of stored database object";
            }
            else if (source == KpiTileSource.None) {
                return "Display custom text";
            }

            // Any source outside the four handled above throws.
            throw new System.ArgumentNullException ();
        }

        public static implicit operator KpiTileSourceWrapper (KpiTileSource type)  { 
            return new KpiTileSourceWrapper () {
                Type = type
            };
        }
    }
}
