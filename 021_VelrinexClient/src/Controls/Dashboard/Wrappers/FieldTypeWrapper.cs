using System.Collections.Generic;
using Velrinex.Client.Common.Wrappers;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
    public class FieldTypeWrapper : EnumerableWrapper<eFieldType>
    {
        private static Dictionary<eFieldType, string> fieldTypes;

        /// <summary>
        /// AvailableFieldTypes lists all eleven mapped types; the tile variable list drops TINYINT
        /// and MEDIUMINT.
        /// </summary>
        public static readonly IEnumerable<FieldTypeWrapper> AvailableFieldTypes;
        public static readonly IEnumerable<FieldTypeWrapper> AvailableFieldTypesForTileVariables;

        public FieldTypeWrapper ()
        {
            this.Type = eFieldType.VARCHAR;
        }

        /// <summary>
        /// Throws KeyNotFoundException for any type missing from the fieldTypes table below.
        /// </summary>
        public override string ToString() {
            return fieldTypes[Type];
        }

        public static implicit operator FieldTypeWrapper (eFieldType type) { 
            return new FieldTypeWrapper () {
                Type = type
            };
        }

        /// <summary>
        /// The label table is filled before the sets are built, so the labels exist before any
        /// wrapper in the sets can be shown.
        /// </summary>
        static FieldTypeWrapper ()
        {
            // DATETIME and TIMESTAMP share one label, as do the three small integer types, so a
            // list can show the same text twice.
            fieldTypes = new Dictionary<eFieldType, string> {
                        { eFieldType.DATE, "DATE" },
                        { eFieldType.DATETIME, "DATE & TIME" },
                        { eFieldType.TIMESTAMP, "DATE & TIME" },
                        { eFieldType.INT, "INTEGER" },
                        { eFieldType.FLOAT, "FLOATING POINT" },
                        { eFieldType.BOOLEAN, "YES / NO" },
                        { eFieldType.TINYINT, "NUMBER" },
                        { eFieldType.SMALLINT, "NUMBER" },
                        { eFieldType.MEDIUMINT, "NUMBER" },
                        { eFieldType.BINARY, "BINARY DATA" },
                        { eFieldType.VARCHAR, "TEXT" }
                    };

            // Set membership depends on how the base wrapper compares instances; if it compares by
            // reference, no duplicates are merged here.
            AvailableFieldTypes = new HashSet<FieldTypeWrapper> {
                eFieldType.DATE,
                eFieldType.DATETIME,
                eFieldType.TIMESTAMP,
                eFieldType.INT,
                eFieldType.FLOAT,
                eFieldType.BOOLEAN,
                eFieldType.TINYINT,
                eFieldType.VARCHAR,
                eFieldType.SMALLINT,
                eFieldType.MEDIUMINT,
                eFieldType.BINARY
            };

            AvailableFieldTypesForTileVariables = new HashSet<FieldTypeWrapper> {
                eFieldType.DATE,
                eFieldType.DATETIME,
                eFieldType.TIMESTAMP,
                eFieldType.INT,
                eFieldType.FLOAT,
                eFieldType.BOOLEAN,
                eFieldType.VARCHAR,
                eFieldType.SMALLINT,
                eFieldType.BINARY
            };
        }
    }
}
