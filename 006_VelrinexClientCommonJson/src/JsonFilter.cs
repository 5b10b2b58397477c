/*
 * Turns a database filter into JSON filter objects. Each JsonFilter is either a single comparison
 * of a field against a value, or a group holding nested JsonFilters; both kinds carry a
 * conjunction as text. JsonFilters.CreateFilters walks a cFilter's comparisons in order. It adds
 * one entry per comparison and recurses whenever a comparison holds a nested filter, so the result
 * keeps the same tree shape as the source.
 */
using System;
using System.Collections.Generic;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Common.Json
{
    /// <summary>
    /// Summary description for JsonFilter
    /// </summary>
    public class JsonFilter
    {
        private string conjunction;
        private string field;
        private JsonFilters filters;
        private string comparison;
        private object comparisonValue;
        /// <summary>
        /// Builds a single comparison; Filters is set to null so the entry has no nested group.
        /// </summary>
        public JsonFilter(string conjunction, string field, string comparison, object comparisonValue)
        {
            this.Conjunction = conjunction;
            this.Field = field;
            this.Filters = null;
            this.Comparison = comparison;
            this.ComparisonValue = comparisonValue;
        }
        /// <summary>
        /// Builds a group; Field, Comparison and ComparisonValue stay null, so only Conjunction and
        /// Filters carry data.
        /// </summary>
        public JsonFilter(string conjunction, JsonFilters filters)
        {
            this.Conjunction = conjunction;
            this.Filters = filters;
        }
        public string Conjunction
        {
            get
            {
                return this.conjunction;
            }
            set
            {
                this.conjunction = value;
            }
        }
        public string Field
        {
            get
            {
                return this.field;
            }
            set
            {
                this.field = value;
            }
        }
        public JsonFilters Filters
        {
            get
            {
                return this.filters;
            }
            set
            {
                this.filters = value;
            }
        }
        public string Comparison
        {
            get
            {
                return this.comparison;
            }
            set
            {
                this.comparison = value;
            }
        }
        public object ComparisonValue
        {
            get
            {
                return this.comparisonValue;
            }
            set
            {
                this.comparisonValue = value;
            }
        }
    }
    public class JsonFilters : List<JsonFilter>
    {
        /// <summary>
        /// Appends to whatever the list already holds and does nothing for a null filter.
        /// Conjunction and comparison codes are turned into text through TypeConverter before being
        /// stored.
        /// </summary>
        public void CreateFilters(cFilter filter)
        {
            if (filter != null)
            {
                foreach (cFilterComparison comparison in filter.Comparisons)
                {
                    if (comparison.Filter == null)
                    {
                        Add(new JsonFilter(new TypeConverter().GetTextFieldConjunction(comparison.Conjunction),
                                           comparison.FieldName,
                                           new TypeConverter().GetTextFieldComparison(comparison.Comparison),
                                           comparison.ComparisonValue));
                    }
                    else
                    {
                        // A nested filter becomes its own JsonFilters built by this same method,
                        // so each level of nesting in the source adds one level of recursion.
                        JsonFilters filters = new JsonFilters();
                        filters.CreateFilters(comparison.Filter);
                        Add(new JsonFilter(new TypeConverter().GetTextFieldConjunction(comparison.Conjunction), filters));
                    }
                }
            }
        }
    }
}
