/*
 * Converts values handed over from Lua scripts (NLua tables, strings, enum values and And/Or
 * objects) into the client's query types and WPF values. Operator strings become eFieldComparison
 * values, and tables become field-name lists, sort lists, dictionaries and nested filter trees.
 * Filter building recurses: ProcessFilter starts an AND group, ProcessConjunctions walks each
 * group, and ProcessComparison turns each leaf table into a cFilterComparison. Raw LuaTable
 * objects are wrapped through the ToLuaTable extension before being read, and element access by
 * index is 1-based as in Lua.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velrinex.Client.Common.Lua.Database;
using Velrinex.Client.Common.Lua.LuaInterfaces;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Database;
using Velrinex.Types;
using NLua;
using Action = System.Action;
using String = System.String;
using DateTime = System.DateTime;
using Int32 = System.Int32;

namespace Velrinex.Client.Windows.Controls.Lua
{
    public static class LuaMethods
    {
        /// <summary>
        /// Accepts both symbolic and word spellings; any unrecognised string, including null, falls
        /// through to Equal. The wildcard side names where the "%" sits, so "likeleft" yields
        /// EndsWith and "likeright" yields BeginsWith.
        /// </summary>
        public static eFieldComparison StringToComparison(string value)
        {
            switch (value)
            {
                case "=":
                case "==":
                case "Equals":
                    return eFieldComparison.Equal;

                case "<>":
                case "Unequal":
                    return eFieldComparison.Unequal;

                case ">":
                case "Greater":
                    return eFieldComparison.Greater;

                case "<":
                case "Less":
                    return eFieldComparison.Less;

                case ">=":
                case "GreaterOrEqual":
                    return eFieldComparison.GreaterEqual;

                case "<=":
                case "LessOrEqual":
                    return eFieldComparison.LessEqual;

                case "=likeleft":
                case "==likeleft":
                case "LikeLeft":
                    return eFieldComparison.EndsWith;

                case "=likeright":
                case "==likeright":
                case "LikeRight":
                    return eFieldComparison.BeginsWith;

                case "=likeboth":
                case "==likeboth":
                case "=like":
                case "=%":
                case "==like":
                case "==%":
                case "Like":
                    return eFieldComparison.Contains;

                case "=isnull":
                case "==isnull":
                case "IsNull":
                    return eFieldComparison.IsEmpty;

                case "=isnotnull":
                case "==isnotnull":
                case "IsNotNull":
                    return eFieldComparison.IsNotEmpty;

                case "between":
                case "Between":
                    return eFieldComparison.Between;

                case "Contains":
                    return eFieldComparison.Contains;

                case "ContainsOneOf":
                    return eFieldComparison.In;

                default:
                    return eFieldComparison.Equal;
            }
        }

        public static Dictionary<object, object> CreateDictionaryFromLuaTable(ILuaTable table)
        {
            Dictionary<object, object> ret = new Dictionary<object, object>();

            // Exactly two entries whose first is not a table are read as one key/value pair, e.g.
            // {"Name", "Smith"} gives {"Name": "Smith"}.
            if (table.Values.Count == 2 && !(table[1] is LuaTable))
            {
                // Special case. Only two entries but first is not a table.
                object key = table[1] is LuaTable ? CreateDictionaryFromLuaTable(((LuaTable)table[1]).ToLuaTable()) : table[1];
                object val = table[2] is LuaTable ? CreateDictionaryFromLuaTable(((LuaTable)table[2]).ToLuaTable()) : table[2];
                ret.Add(key, val);
            }
            else
            {
                // Zero-based position counter, advanced for every entry, used as the key whenever
                // an entry is not collapsed into its own key.
                int i = 0;
                foreach (object val in table.Values)
                {
                    if (val is LuaTable)
                    {
                        var tabDict = CreateDictionaryFromLuaTable(((LuaTable) val).ToLuaTable());
                        // A nested table that converts to a single pair is merged by its own key,
                        // so {{"a",1},{"b",2}} gives {"a":1,"b":2}; a repeated key makes
                        // Dictionary.Add throw ArgumentException.
                        if (tabDict.Count == 1)
                            ret.Add(tabDict.Keys.First(), tabDict[tabDict.Keys.First()]);
                        else
                            ret.Add(i, tabDict);
                    }
                    else
                        ret.Add(i, val);
                    ++i;
                }
            }
            return ret;
        }

        public static cFieldNames ProcessFieldNames(string fieldsString)
        {
            cFieldNames fieldNames = new cFieldNames();

            // The split does not trim, so "Name, City" yields "Name" and " City".
            fieldNames.AddRange(fieldsString.Split(','));

            return fieldNames;
        }
        public static String[] TableToStrings(ILuaTable table)
        {
            return table.ToStrings().ToArray();
        }

        public static IEnumerable<String> ToStrings(this ILuaTable table)
        {
            // Non-string values become null entries rather than being dropped, unlike the table
            // overload of ProcessFieldNames, which skips them.
            return table.Values.Select(value => value as string).ToArray();
        }

        public static System.Windows.HorizontalAlignment[] TableToHorizontalAlignments(ILuaTable table)
        {
            return table.ToHorizontalAlignments().ToArray();
        }

        public static IEnumerable<System.Windows.HorizontalAlignment> ToHorizontalAlignments(this ILuaTable table)
        {
            // Every value must be a LuaHorizontalAlignment, otherwise the cast throws, but only
            // when the sequence is enumerated.
            return table.Values.Select(value => ((LuaHorizontalAlignment)value).ToHorizontalAlignment());
        }

        public static Double[] TableToDoubles(ILuaTable table)
        {
            return table.ToDoubles().ToArray();
        }
        
        public static IEnumerable<Double> ToDoubles(this ILuaTable table)
        {
            return table.Values.Select(value => Convert.ToDouble(value));
        }

        public static cFieldNames ProcessFieldNames(ILuaTable fields)
        {
            cFieldNames fieldNames = new cFieldNames();

            fieldNames.AddRange(fields.Values.OfType<string>());

            return fieldNames;
        }      

        /// <summary>
        /// Accepts either a list of {field, order} tables or a single flat {field, order} pair.
        /// </summary>
        public static IEnumerable<Tuple<string, LuaOrder>> ProcessGridOrderBy(ILuaTable orderByList)
        {
            var ret = new List<Tuple<string, LuaOrder>>();

            foreach (var fieldEntry in orderByList.Values)
            {
                if (fieldEntry is LuaTable)
                {
                    var fieldEntryTable = fieldEntry.ToLuaTable();
                    if (fieldEntryTable.Values.Count >= 1 && fieldEntryTable.Values.Count <= 2)
                        ret.Add(new Tuple<string, LuaOrder>(fieldEntryTable[1] as string, (LuaOrder)fieldEntryTable[2]));
                } 
                else if (orderByList.Values.Count == 2)
                {
                    var l = orderByList.Values.ToList();
                    ret.Add(new Tuple<string, LuaOrder>(l[0].ToString(), (LuaOrder)l[1]));
                    return ret;
                }
            }

            return ret;
        }

        public static cOrderBy ProcessOrderBy(ILuaTable orderByList)
        {
            cOrderBy ret = new cOrderBy();

            foreach (var fieldEntry in orderByList.Values)
            {
                if (fieldEntry is LuaTable)
                {
                    var fieldEntryTable = fieldEntry.ToLuaTable();
                    if (fieldEntryTable.Values.Count >= 1 && fieldEntryTable.Values.Count <= 2)
                    {
                        // The flag passed to cOrderByField is true unless a second entry holds a
                        // bool, so {"Date"} and a bare "Date" both give true, while {"Date",
                        // false} gives false.
                        bool desc = true;
                        if (fieldEntryTable.Values.Count == 2 && fieldEntryTable[2] is bool)
                            desc = (bool)fieldEntryTable[2];

                        ret.OrderByFields.Add(new cOrderByField(fieldEntryTable[1] as string, desc));
                    }
                }
                else if (fieldEntry is String)
                {
                    ret.OrderByFields.Add(new cOrderByField(fieldEntry as String, true));
                }
            }
            return ret;
        }

        public static cFilter ProcessFilter(object filter)
        {
            // The top level is always an AND group; the argument must be a LuaTable or the cast in
            // ToLuaTable throws.
            return ProcessConjunctions(eFieldConjunction.AND, filter.ToLuaTable());
        }

        public static cFilter ProcessConjunctions(eFieldConjunction conjunction, ILuaTable conjunctions)
        {
            cFilter filter = new cFilter();
            if (conjunctions.Values.Count == 0)
                return filter;
            // A group whose first entry is a string is itself one comparison, e.g. {"Age", ">",
            // 18}; the loop below then sees only its plain values, which match neither branch and
            // are skipped.
            if (conjunctions[1] is String)
                filter.Comparisons.Add(ProcessComparison(conjunction, conjunctions));
            foreach (var elem in conjunctions.Values)
            {
                if (elem is IDBConjunction)
                {
                    IDBConjunction dbConj = ((IDBConjunction)elem);
                    // A nested And/Or object becomes a sub-filter that is linked to this group
                    // with the outer conjunction; its own entries are joined with AND for And and
                    // with OR for anything else.
                    filter.Comparisons.Add(new cFilterComparison(conjunction, ProcessConjunctions(dbConj is And ? eFieldConjunction.AND : eFieldConjunction.OR, dbConj.Content)));
                    continue;
                }
                if(elem is LuaTable)
                    filter.Comparisons.Add(ProcessComparison(conjunction, elem.ToLuaTable()));
            }
            return filter;
        }

        public static cFilterComparison ProcessComparison(eFieldConjunction conjunction, ILuaTable comparison)
        {
            // Two entries mean {field, value} with equality.
            if (comparison.Values.Count == 2)
                return new cFilterComparison(conjunction, comparison[1] as string, eFieldComparison.Equal, comparison[2]);

            eFieldComparison comp = eFieldComparison.Equal;
            // The operator may arrive as an enum value or a string; a string is run through
            // StringToComparison, and anything else keeps Equal.
            if (comparison[2] is eFieldComparison)
                comp = (eFieldComparison)comparison[2];
            string value = comparison[2] as string;
            if (value != null)
                comp = StringToComparison(value);

            switch (comparison.Values.Count)
            {
                case 3:
                    return new cFilterComparison(conjunction, comparison[1] as string, comp, comparison[3]);
                // Four entries carry two operands, e.g. {"Age", "between", 18, 65}; this
                // constructor takes no conjunction argument.
                case 4:
                    return new cFilterComparison(comparison[1] as string, comp, comparison[3], comparison[4]);
            }
            // Any other entry count yields a comparison built from a null filter.
            return new cFilterComparison((cFilter)null);
        }

        public static ILuaTable ToLuaTable(this object o)
        {
            // Throws InvalidCastException when the object is not an NLua LuaTable.
            return new VelrinexLuaTable((LuaTable)o);
        }
    }
}
