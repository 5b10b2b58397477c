using System.Collections.Generic;
using Velrinex.Types;

namespace Velrinex.Database
{
    /// <summary>
    /// Summary of a field's data
    /// </summary>
    public class cAggregateField
    {
        /// <summary>
        /// Holds the enum's default value until Aggregate is set.
        /// </summary>
        private eFieldAggregate _Aggregate;


        /// <summary>
        /// Gets or sets the aggregation kind (See <see cref="eFieldAggregate"/>)
        /// </summary>
        public eFieldAggregate Aggregate
        {
            get => _Aggregate;
            set
            {
                if (value == _Aggregate) return;
                _Aggregate = value;
            }
        }

        private string _FieldName;

        /// <summary>
        /// Gets or sets the field's name
        /// </summary>
        public string FieldName
        {
            get => _FieldName;
            set
            {
                if (value == _FieldName) return;
                _FieldName = value;
            }
        }

      
    }

    /// <summary>
    ///  Collection of aggregate fields
    /// </summary>
    public class cAggregateFields : List<cAggregateField>
    {
        /// <summary>
        /// Linear search by exact, case-sensitive name comparison. With duplicates the first match
        /// wins, and null is returned when nothing matches.
        /// </summary>
        public cAggregateField Item(string fieldName)
        {
            return Find(aggregateField => aggregateField.FieldName == fieldName);
        }

       

        /// <summary>
        /// Determines if this collection has an aggregate field with the given name
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public bool Exists(string fieldName)
        {
            // Uses the same exact match as Item, so Exists returning true means Item returns a
            // non-null entry.
            return Exists(aggregateField => aggregateField.FieldName == fieldName);
        }

        /// <summary>
        /// Builds and appends a new entry without checking for an existing name, so duplicates can
        /// be added. Item and Exists only ever see the first one.
        /// </summary>
        public cAggregateField Add(string fieldName, eFieldAggregate aggregate)
        {
            var aggregateField = new cAggregateField { FieldName = fieldName, Aggregate = aggregate };
            // Resolves to the base List Add(cAggregateField) overload, not back to this method.
            Add(aggregateField);
            return aggregateField;
        }
    }
}
