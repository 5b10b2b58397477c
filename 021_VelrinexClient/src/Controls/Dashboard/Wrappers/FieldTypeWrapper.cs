/*
 * Gives field types readable labels and two fixed sets of choices, one for general use and a
 * smaller one for tile variables. The static constructor fills the label table and both sets
 * before any member of the class is used, so ToString can find a label for any type the sets hold.
 * Several types share a label, so different choices can display identically.
 */
using System.Collections.Generic;
using Velrinex.Client.Common.Wrappers;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
    public class FieldTypeWrapper : EnumerableWrapper<eFieldType>
    {
        /// <summary>
        /// Maps each type to its label: both date-time types show "DATE &amp; TIME" and the three
        /// small integer types show "NUMBER".
        /// </summary>
        private static Dictionary<eFieldType, string> fieldTypes;

        public static readonly IEnumerable<FieldTypeWrapper> AvailableFieldTypes;
        public static readonly IEnumerable<FieldTypeWrapper> AvailableFieldTypesForTileVariables;

        public FieldTypeWrapper ()
        {
            this.Type = eFieldType.Text;
        }

        public override string ToString() {
            // A type missing from the table makes the indexer throw KeyNotFoundException.
            return fieldTypes[Type];
        }

        public static implicit operator FieldTypeWrapper (eFieldType type) { 
            return new FieldTypeWrapper () {
                Type = type
            };
        }

        static FieldTypeWrapper ()
        {
            fieldTypes = new Dictionary<eFieldType, string> {
                        { eFieldType.Date, "DATE" },
                        { eFieldType.DateTime, "DATE & TIME" },
                        { eFieldType.TIMESTAMP, "DATE & TIME" },
                        { eFieldType.Integer, "INTEGER" },
                        { eFieldType.Double, "FLOATING POINT" },
                        { eFieldType.Boolean, "YES / NO" },
                        { eFieldType.TINYINT, "NUMBER" },
                        { eFieldType.SmallInt, "NUMBER" },
                        { eFieldType.MEDIUMINT, "NUMBER" },
                        { eFieldType.Blob, "BINARY DATA" },
                        { eFieldType.Text, "TEXT" }
                    };

            // Built from enum values through the implicit conversion.
            AvailableFieldTypes = new HashSet<FieldTypeWrapper> {
                eFieldType.Date,
                eFieldType.DateTime,
                eFieldType.TIMESTAMP,
                eFieldType.Integer,
                eFieldType.Double,
                eFieldType.Boolean,
                eFieldType.TINYINT,
                eFieldType.Text,
                eFieldType.SmallInt,
                eFieldType.MEDIUMINT,
                eFieldType.Blob
            };

            // Same as the general set minus TINYINT and MEDIUMINT.
            AvailableFieldTypesForTileVariables = new HashSet<FieldTypeWrapper> {
                eFieldType.Date,
                eFieldType.DateTime,
                eFieldType.TIMESTAMP,
                eFieldType.Integer,
                eFieldType.Double,
                eFieldType.Boolean,
                eFieldType.Text,
                eFieldType.SmallInt,
                eFieldType.Blob
            };
        }
    }
}
