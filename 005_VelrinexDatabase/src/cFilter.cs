using Velrinex.Database;
using System.Collections.Generic;
using System.Text;

namespace Velrinex.Database
{
    /// <summary>
    /// Holds the list of comparisons that make up a filter; the list starts empty and is never null
    /// after construction.
    /// </summary>
    public class cFilter
    {
        public List<cFilterComparison> Comparisons { get; set; }

        /// <summary>
        /// Marks a filter that is applied as it is; where a filter is picked (a filter variable's
        /// list of filters) such filters are left out.
        /// </summary>
        public bool IsConstant { get; set; }

        public cFilter()
        {
            Comparisons = new List<cFilterComparison>();
        }

        public cFilter(params cFilterComparison[] comparisons)
        {
            Comparisons = new List<cFilterComparison>(comparisons);
        }

        /// <summary>
        /// A filter on the field fieldName of the table tableName: with a comparisonValue it starts
        /// with the comparison fieldName = comparisonValue, else with no comparison (the caller
        /// adds them).
        /// </summary>
        public cFilter(string fieldName, string tableName, object comparisonValue) : this()
        {
            DataFieldName = fieldName;
            if (comparisonValue != null)
                Comparisons.Add(new cFilterComparison(fieldName, Velrinex.Types.eFieldComparison.Equal, comparisonValue));
        }

        /// <summary>
        /// The names of the fields the comparisons test, those of nested filters included, each
        /// once, in the order they first appear.
        /// </summary>
        public IEnumerable<string> GetFields()
        {
            var names = new List<string>();
            foreach (cFilterComparison comparison in Comparisons)
            {
                IEnumerable<string> fields = comparison.Filter != null ? comparison.Filter.GetFields() : new[] { comparison.FieldName };
                foreach (string field in fields)
                {
                    if (!string.IsNullOrEmpty(field) && !names.Contains(field))
                        names.Add(field);
                }
            }
            return names;
        }

            #region Filter text (the list's selection filters)

        /// <summary>
        /// How a single condition compares its field with DataValue when CreateFilterText writes it.
        /// </summary>
        public enum filterType
        {
            Equal,
            MultiEqual,
            Between,
            LessThanEqual
        }

        private readonly List<string> subfilterConjunctions = new List<string>();

        /// <summary>The field the condition tests, as the query names it.</summary>
        public string DataFieldName { get; set; }
        /// <summary>The field's name as it is shown to the user.</summary>
        public string DisplayFieldName { get; set; }
        /// <summary>The value the condition compares with, already in query notation; Between takes "from # to".</summary>
        public object DataValue { get; set; }
        /// <summary>The value as it is shown to the user.</summary>
        public string DisplayValue { get; set; }
        public filterType FilterType { get; set; }

        /// <summary>
        /// The filter as query text: the condition written by CreateFilterText, the text the filter
        /// was made from, or its subfilters joined by their conjunctions.
        /// </summary>
        public string FilterText { get; private set; } = string.Empty;

        /// <summary>The filters this one is made of, in the order they were added or read.</summary>
        public List<cFilter> SubfilterCat { get; } = new List<cFilter>();

        /// <summary>Number of subfilters.</summary>
        public int Count
        {
            get { return SubfilterCat.Count; }
        }

        /// <summary>
        /// Reads a filter text: each condition joined at the top level by "and"/"or" becomes one
        /// subfilter (brackets and quoted text are kept whole).
        /// </summary>
        public cFilter(string filterText) : this()
        {
            FilterText = (filterText ?? string.Empty).Trim();
            if (FilterText.Length == 0)
                return;
            List<string> conjunctions;
            List<string> parts = SplitTopLevel(FilterText, out conjunctions);
            for (int i = 0; i < parts.Count; i++)
            {
                var condition = new cFilter();
                string part = parts[i];
                // A bracketed part is read again as a filter of its own.
                if (part.StartsWith("(") && part.EndsWith(")") && parts.Count > 1)
                    condition = new cFilter(part.Substring(1, part.Length - 2));
                else
                    condition.FilterText = part;
                SubfilterCat.Add(condition);
                subfilterConjunctions.Add(conjunctions[i]);
            }
        }

        /// <summary>
        /// Two conditions joined by conjunction: the parts before the last make up the first
        /// condition (field, comparison and value, empty parts skipped), the last part is the filter
        /// text of the second.
        /// </summary>
        public cFilter(object[] conditionParts, string conjunction) : this()
        {
            var first = new StringBuilder();
            for (int i = 0; i < conditionParts.Length - 1; i++)
            {
                string part = conditionParts[i] == null ? null : conditionParts[i].ToString();
                if (string.IsNullOrEmpty(part))
                    continue;
                if (first.Length > 0)
                    first.Append(' ');
                first.Append(part);
            }
            AddFilter(new cFilter(first.ToString()), conjunction);
            if (conditionParts.Length > 1)
                AddFilter(new cFilter(conditionParts[conditionParts.Length - 1] == null ? string.Empty : conditionParts[conditionParts.Length - 1].ToString()), conjunction);
        }

        /// <summary>
        /// Writes the single condition of DataFieldName, FilterType and DataValue as FilterText.
        /// </summary>
        public void CreateFilterText()
        {
            string value = DataValue == null ? "null" : DataValue.ToString();
            switch (FilterType)
            {
                case filterType.Between:
                    string[] range = value.Split('#');
                    FilterText = DataFieldName + " between " + range[0].Trim() + " and " + (range.Length > 1 ? range[1].Trim() : range[0].Trim());
                    break;
                case filterType.MultiEqual:
                    FilterText = DataFieldName + " in (" + value + ")";
                    break;
                case filterType.LessThanEqual:
                    FilterText = DataFieldName + " <= " + value;
                    break;
                default:
                    FilterText = DataValue == null ? DataFieldName + " is null" : DataFieldName + " = " + value;
                    break;
            }
        }

        /// <summary>
        /// Adds a subfilter, joined to the ones before it by conjunction ("and" where none is
        /// given), and writes the filter text anew.
        /// </summary>
        public void AddFilter(cFilter filter, string conjunction)
        {
            // The first subfilter of a filter that so far was one condition keeps that condition.
            if (SubfilterCat.Count == 0 && FilterText.Length > 0)
            {
                var own = new cFilter();
                own.FilterText = FilterText;
                SubfilterCat.Add(own);
                subfilterConjunctions.Add(string.Empty);
            }
            SubfilterCat.Add(filter);
            subfilterConjunctions.Add(string.IsNullOrWhiteSpace(conjunction) ? "and" : conjunction.Trim());
            WriteFilterText();
        }

        /// <summary>Removes the subfilter at index and writes the filter text anew.</summary>
        public void RemoveFilter(int index)
        {
            SubfilterCat.RemoveAt(index);
            subfilterConjunctions.RemoveAt(index);
            WriteFilterText();
        }

        /// <summary>
        /// A row filter as the list shows it, made plain for reading as filter text: white space
        /// collapsed and the brackets of the list's column names removed.
        /// </summary>
        public static string cleanUI(string rowFilter)
        {
            if (string.IsNullOrEmpty(rowFilter))
                return string.Empty;
            string text = rowFilter.Replace("[", string.Empty).Replace("]", string.Empty);
            return string.Join(" ", text.Split(new[] { ' ', '\t', '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries));
        }

        private void WriteFilterText()
        {
            var text = new StringBuilder();
            for (int i = 0; i < SubfilterCat.Count; i++)
            {
                string part = SubfilterCat[i].FilterText;
                if (string.IsNullOrEmpty(part))
                    continue;
                if (text.Length > 0)
                    text.Append(' ').Append(string.IsNullOrEmpty(subfilterConjunctions[i]) ? "and" : subfilterConjunctions[i]).Append(' ');
                // A subfilter of several conditions is bracketed when others stand beside it.
                text.Append(SubfilterCat.Count > 1 && SubfilterCat[i].Count > 1 ? "(" + part + ")" : part);
            }
            FilterText = text.ToString();
        }

        /// <summary>
        /// Splits text at the "and"/"or" that stand outside brackets and quotes; conjunctions[i] is
        /// the one before part i (empty for the first).
        /// </summary>
        private static List<string> SplitTopLevel(string text, out List<string> conjunctions)
        {
            var parts = new List<string>();
            conjunctions = new List<string>();
            int depth = 0;
            bool quoted = false;
            int start = 0;
            string pending = string.Empty;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\'')
                    quoted = !quoted;
                else if (!quoted && c == '(')
                    depth++;
                else if (!quoted && c == ')')
                    depth--;
                else if (!quoted && depth == 0 && c == ' ')
                {
                    foreach (string word in new[] { "and", "or" })
                    {
                        int end = i + 1 + word.Length;
                        // "between x and y" keeps its "and".
                        if (end < text.Length && text[end] == ' ' && string.Compare(text, i + 1, word, 0, word.Length, System.StringComparison.OrdinalIgnoreCase) == 0
                            && !(word == "and" && text.Substring(start, i - start).IndexOf(" between ", System.StringComparison.OrdinalIgnoreCase) >= 0 && text.Substring(start, i - start).IndexOf(" and ", System.StringComparison.OrdinalIgnoreCase) < 0))
                        {
                            parts.Add(text.Substring(start, i - start).Trim());
                            conjunctions.Add(pending);
                            pending = word;
                            start = end + 1;
                            i = end;
                            break;
                        }
                    }
                }
            }
            parts.Add(text.Substring(start).Trim());
            conjunctions.Add(pending);
            return parts;
        }

        #endregion
    }
}
