using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.SortInfo;
using Velrinex.Client.Common.Parsing.PropertyWrappers;
using Newtonsoft.Json.Linq;
using System;


namespace Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns.SortColumn
{
    /// <summary>
    /// One entry of a list design's sort columns, read from and written back to the JSON object it
    /// wraps; both fields are bound in the constructor so every access goes through the live
    /// container.
    /// </summary>
    public class SortColumnJson : JsonElementContainerBase
    {
        ///ctor
        public SortColumnJson(JContainer rootJson) : base(rootJson)
        {
            // To avoid "virtual" fun call in the ctor (https://resharper-support.jetbrains.com/hc/en-us/articles/360001912419)
            _lazyField = new JsonElementProperty<String>(Root, "fieldName", DefaultConverters.ConvertStringSafe(""), default(String));
            // A missing or unparseable "sortDirection" reads as SortOrders.None rather than
            // failing, so an unsorted column and a malformed entry look the same to callers.
            _lazySortDirection = new JsonElementProperty<SortOrders>(Root, "sortDirection", DefaultConverters.ConvertEnumSafe<SortOrders>(SortOrders.None), SortOrders.None);
        }

        // Alternate way to intiate
        protected override Boolean IsContainerSerialized => true;

        #region Props
        // "fieldName": "RecordStatus",
        // "sortDirection": 1
        private readonly JsonElementProperty<String> _lazyField;

        /// <summary>
        /// Bound to the same root as the field name, so a sort entry stays a single JSON object.
        /// </summary>
        private readonly JsonElementProperty<SortOrders> _lazySortDirection;

        /// <summary>
        /// Field
        /// </summary>
        public String Field
        {
            get => _lazyField.Value;
            set
            {
                // Writes go straight through the wrapper to the underlying JSON, so assigning here
                // changes the document the container holds.
                _lazyField.Value = value;
            }
        }

        /// <summary>
        /// Indicates whether <see cref="Field"/> is sorted in ascending or descending order (or not at all)
        /// </summary>
        public SortOrders SortDirection
        {
            get => _lazySortDirection.Value;
            set
            {
                _lazySortDirection.Value = value;
            }
        }
        #endregion

    } // Class
} // NameSpace
