/*
 * Maps a long detail-view design property name to its short form by checking the input against
 * pairs of entries in GlobalStrings.Table, one pair at a time. Each pair is a lookup of the long
 * name and a lookup of the short name it maps to. The first match returns its short name, and any
 * input that matches no pair is returned as it was. There is no shared state, so calls can come in
 * any order.
 */
using System;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Enums
{
    /// <summary>
    /// Declared abstract but holds only a static method, so it is used through the type name and is
    /// never created directly. The Obsolete attribute on the method carries no error flag, so
    /// callers get a compiler warning but still build.
    /// </summary>
    public abstract class DetailViewDesignSettingsHelpers
    {
        /// <summary>
        /// Use the enum version instead! 
        /// </summary>
        [Obsolete("Tomas's solution. Use the enum version instead! ")]
        public static string GetPropertyNameShort(
            string propertyName)
        {
            // Each check looks up both table entries again on every call, so the work grows with
            // the number of pairs before a match. String == compares values ordinally and is
            // case-sensitive, so a name that differs only in case does not match.
            if (propertyName == GlobalStrings.Table.Get(2786))
                return GlobalStrings.Table.Get(5772);
            if (propertyName == GlobalStrings.Table.Get(4140))
                return GlobalStrings.Table.Get(2694);
            if (propertyName == GlobalStrings.Table.Get(4444))
                return GlobalStrings.Table.Get(5530);
            if (propertyName == GlobalStrings.Table.Get(4610))
                return GlobalStrings.Table.Get(5490);
            if (propertyName == GlobalStrings.Table.Get(4638))
                return GlobalStrings.Table.Get(5498);
            if (propertyName == GlobalStrings.Table.Get(4662))
                return GlobalStrings.Table.Get(5506);
            if (propertyName == GlobalStrings.Table.Get(4688))
                return GlobalStrings.Table.Get(5514);
            if (propertyName == GlobalStrings.Table.Get(4710))
                return GlobalStrings.Table.Get(5522);
            if (propertyName == GlobalStrings.Table.Get(4732))
                return GlobalStrings.Table.Get(5536);
            if (propertyName == GlobalStrings.Table.Get(4778))
                return GlobalStrings.Table.Get(5548);
            if (propertyName == GlobalStrings.Table.Get(4820))
                return GlobalStrings.Table.Get(5558);
            if (propertyName == GlobalStrings.Table.Get(4866))
                return GlobalStrings.Table.Get(5568);
            if (propertyName == GlobalStrings.Table.Get(4908))
                return GlobalStrings.Table.Get(5578);
            if (propertyName == GlobalStrings.Table.Get(4950))
                return GlobalStrings.Table.Get(5588);
            if (propertyName == GlobalStrings.Table.Get(4996))
                return GlobalStrings.Table.Get(5600);
            // The checks run top to bottom and the first hit returns. If two pairs ever had the
            // same long name, only the earlier one could match.
            if (propertyName == GlobalStrings.Table.Get(5036))
                return GlobalStrings.Table.Get(5610);
            if (propertyName == GlobalStrings.Table.Get(5072))
                return GlobalStrings.Table.Get(5620);
            if (propertyName == GlobalStrings.Table.Get(5104))
                return GlobalStrings.Table.Get(5630);
            if (propertyName == GlobalStrings.Table.Get(5140))
                return GlobalStrings.Table.Get(5640);
            if (propertyName == GlobalStrings.Table.Get(5172))
                return GlobalStrings.Table.Get(5650);
            if (propertyName == GlobalStrings.Table.Get(5204))
                return GlobalStrings.Table.Get(5660);
            if (propertyName == GlobalStrings.Table.Get(5240))
                return GlobalStrings.Table.Get(5670);
            if (propertyName == GlobalStrings.Table.Get(5270))
                return GlobalStrings.Table.Get(5678);
            if (propertyName == GlobalStrings.Table.Get(5294))
                return GlobalStrings.Table.Get(5686);
            if (propertyName == GlobalStrings.Table.Get(5306))
                return GlobalStrings.Table.Get(5692);
            if (propertyName == GlobalStrings.Table.Get(5328))
                return GlobalStrings.Table.Get(5702);
            if (propertyName == GlobalStrings.Table.Get(5348))
                return GlobalStrings.Table.Get(5712);
            if (propertyName == GlobalStrings.Table.Get(5370))
                return GlobalStrings.Table.Get(5722);
            if (propertyName == GlobalStrings.Table.Get(5390))
                return GlobalStrings.Table.Get(5732);
            if (propertyName == GlobalStrings.Table.Get(5412))
                return GlobalStrings.Table.Get(5742);
            if (propertyName == GlobalStrings.Table.Get(5432))
                return GlobalStrings.Table.Get(5750);
            if (propertyName == GlobalStrings.Table.Get(5450))
                return GlobalStrings.Table.Get(5758);
            if (propertyName == GlobalStrings.Table.Get(5460))
                return GlobalStrings.Table.Get(5764);
            // This is the last pair. A new mapping needs another check like this one, placed
            // before the fallback below, or it is never reached.
            if (propertyName == GlobalStrings.Table.Get(5472))
                return GlobalStrings.Table.Get(2700);

            // With no match the input comes back unchanged, so callers cannot tell an unmapped
            // name from a name that is already short.
            return propertyName;
        }
    }
}
