using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.PropertyWrappers;
using Newtonsoft.Json.Linq;
using System;


namespace Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns.GroupByColumn
{
    /// <summary>
    /// One group-by entry of a list design, wrapping its JSON object; the group interval only
    /// refines how the named field is grouped.
    /// </summary>
    public class GroupByColumnJson : JsonElementContainerBase
    {
        ///ctor
        public GroupByColumnJson(JContainer rootJson) : base(rootJson)
        {
            // To avoid "virtual" fun call in the ctor (https://resharper-support.jetbrains.com/hc/en-us/articles/360001912419)
            _lazyField = new JsonElementProperty<String>(Root, "fieldName", DefaultConverters.ConvertStringSafe(""), default(String));
            // A missing or null "groupInterval", as in the sample below, reads as 0, so 0 must
            // stay the meaning of "no interval".
            _lazyGroupInterval = new JsonElementProperty<Int32>(Root, "groupInterval", DefaultConverters.ConvertIntSafe(0), default(Int32));
        }

        // Alternate way to intiate
        protected override Boolean IsContainerSerialized => true;


        // "fieldName": "RecordCode",
        // "groupInterval": null
        private readonly JsonElementProperty<String> _lazyField;

        /// <summary>
        /// Int32 wrapper; a stored null cannot come back as null, only as the converter's default
        /// of 0.
        /// </summary>
        private readonly JsonElementProperty<Int32> _lazyGroupInterval;


        /// <summary>
        /// Column name to group
        /// </summary>
        public String Field
        {
            get => _lazyField.Value;
            set
            {
                _lazyField.Value = value;
            }
        }

        /// <summary>
        /// Setting for group interval used for some "LocalNamePart" like "Year", "Month", "DayOfWeek", etc.
        /// </summary>
        /// <see cref="DevExpress.Xpf.Core.ObjectContainerHelper.FormatDataRowObject(ColumnBase column, bool isGroup, object obj)"/>
        public Int32 GroupInterval
        {
            get => _lazyGroupInterval.Value;
            set
            {
                // The stored number is passed along unchecked, so an out-of-range interval is kept
                // as written.
                _lazyGroupInterval.Value = value;
            }
        }
    } // Class
} // NameSpace
