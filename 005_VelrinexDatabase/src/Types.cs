/*
 * Plain data types used to describe database queries and procedure calls. Filter comparisons
 * either test one field against one or two values or wrap a nested cFilter, and each is joined to
 * its neighbours by a conjunction. Sort orders are kept as a list of field names, each with a
 * direction. Process parameters carry a name, in/out flags, a type and a value, and can be looked
 * up by name. An extension on cFields reports whether a field set holds both a view marker and a
 * content field.
 */
using System.Collections.Generic;

using Velrinex.Definitions.Tables;
using Velrinex.Definitions.Views;
using Velrinex.Types;

using System;

/// --- Filters
namespace Velrinex.Database
{
    /// <summary>
    /// One filter condition in one of two shapes: a field test, where Filter is null, or a nested
    /// group, where Filter is set and the field members keep their defaults.
    /// </summary>
    public class cFilterComparison
    {
        private eFieldComparison fComparison;
        public eFieldComparison Comparison
        {
            get { return fComparison; }
            set { fComparison = value; }
        }

        private object fComparisonValue;
        public object ComparisonValue
        {
            get { return fComparisonValue; }
            set { fComparisonValue = value; }
        }

        /// <summary>
        /// Only the four-argument constructor sets this; every other constructor leaves it null.
        /// </summary>
        private object fComparisonValue2;
        public object ComparisonValue2
        {
            get { return fComparisonValue2; }
            set { fComparisonValue2 = value; }
        }

        /// <summary>
        /// Each constructor that has no conjunction parameter sets this to AND.
        /// </summary>
        private eFieldConjunction fConjunction;
        public eFieldConjunction Conjunction
        {
            get { return fConjunction; }
            set { fConjunction = value; }
        }

        private string fFieldName;
        public string FieldName
        {
            get { return fFieldName; }
            set { fFieldName = value; }
        }

        private cFilter fFilter;
        public cFilter Filter
        {
            get { return fFilter; }
            set { fFilter = value; }
        }


        public cFilterComparison(string fieldName, eFieldComparison comparison, object comparisonValue)
        {
            Filter = null;
            Conjunction = eFieldConjunction.AND;
            FieldName = fieldName;
            Comparison = comparison;
            ComparisonValue = comparisonValue;
        }

        public cFilterComparison(string fieldName, eFieldComparison comparison, object comparisonValue, object comparisonValue2)
        {
            Filter = null;
            Conjunction = eFieldConjunction.AND;
            FieldName = fieldName;
            Comparison = comparison;
            ComparisonValue = comparisonValue;
            ComparisonValue2 = comparisonValue2;
        }

        public cFilterComparison(eFieldConjunction conjunction, string fieldName, eFieldComparison comparison, object comparisonValue)
        {
            Filter = null;
            Conjunction = conjunction;
            FieldName = fieldName;
            Comparison = comparison;
            ComparisonValue = comparisonValue;
        }

        /// <summary>
        /// Wraps a whole filter as one condition. FieldName and ComparisonValue stay null and
        /// Comparison keeps its enum default, so only Filter and Conjunction are set.
        /// </summary>
        public cFilterComparison(cFilter filter)
        {
            Filter = filter;
            Conjunction = eFieldConjunction.AND;
        }

        public cFilterComparison(eFieldConjunction conjunction, cFilter filter)
        {
            Filter = filter;
            Conjunction = conjunction;
        }

        /// <summary>
        /// A comparison read from filter text (the syntax cFilter reads): the text's conditions as
        /// one nested filter.
        /// </summary>
        public static cFilterComparison Parse(string filterText)
        {
            // The cFilter constructor does the parsing; the wrapper gets the default AND
            // conjunction.
            return new cFilterComparison(new cFilter(filterText));
        }
    }
}

namespace Velrinex.Database
{
    /// <summary>
    /// The list's order is the order of the sort keys. The constructor creates an empty list, so
    /// OrderByFields is only null if a caller assigns null.
    /// </summary>
    public class cOrderBy
    {
        private List<cOrderByField> fOrderByFields;
        public List<cOrderByField> OrderByFields
        {
            get { return fOrderByFields; }
            set { fOrderByFields = value; }
        }

        public cOrderBy()
        {
            OrderByFields = new List<cOrderByField>();
        }
    }

    public class cOrderByField
    {
        private bool fAscending;
        public bool Ascending
        {
            get { return fAscending; }
            set { fAscending = value; }
        }

        private string fFieldName;
        public string FieldName
        {
            get { return fFieldName; }
            set { fFieldName = value; }
        }

        /// <summary>
        /// asc true sorts this field ascending and false sorts it descending.
        /// </summary>
        public cOrderByField(string fieldName, bool asc)
        {
            FieldName = fieldName;
            Ascending = asc;
        }
    }
}

/// --- Processing
namespace Velrinex.Database
{
    /// <summary>
    /// There is no constructor, so every member starts at its default: false flags, null name and
    /// value, and the enum's default type. In and Out are separate flags, so any combination of the
    /// two can be set.
    /// </summary>
    public class cProcessParameter
    {
        private bool fIn;
        public bool In
        {
            get { return fIn; }
            set { fIn = value; }
        }

        private string fName;
        public string Name
        {
            get { return fName; }
            set { fName = value; }
        }

        private bool fOut;
        public bool Out
        {
            get { return fOut; }
            set { fOut = value; }
        }

        private eFieldType fType;
        public eFieldType Type
        {
            get { return fType; }
            set { fType = value; }
        }

        private object fValue;
        public object Value
        {
            get { return fValue; }
            set { fValue = value; }
        }

        /// <summary>
        /// Whether the parameter may be passed without a value.
        /// </summary>
        public bool Nullable { get; set; }
    }
}

namespace Velrinex.Database
{
    public class cProcessParameters : List<cProcessParameter>
    {
        public cProcessParameter Item(string name)
        {
            // Returns the first parameter whose name matches exactly and case-sensitively, or null
            // when none matches. Duplicate names are allowed in the list, so later duplicates are
            // never returned.
            return this.Find(field => field.Name == name);
        }
    }
}

namespace Velrinex.Database.ExtensionMethods
{
    public static class cFieldsExtensionMethods
    {
        /// <summary>
        /// Returns true only when both "VIEW" and MXeDocuments.FLD_INHALT exist in the set. A set
        /// with "VIEW" but no content field returns false, and so does a set with the content field
        /// but no "VIEW".
        /// </summary>
        public static bool IsDocumentItem(this cFields fields)
        {
            if (fields.Exists("VIEW"))
            {
                if (fields.Exists(MXeDocuments.FLD_INHALT))
                {
                    return fields.Exists(MXeDocuments.FLD_INHALT);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
