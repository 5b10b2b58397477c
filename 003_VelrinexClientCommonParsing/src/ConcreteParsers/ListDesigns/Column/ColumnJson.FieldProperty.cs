/*
 * Gives ColumnJson its Field property, which reads and writes only through the readonly _lazyField
 * wrapper, so the value lives in that wrapper rather than in this part of the class.
 * IsContainerSerialized is overridden to always report true.
 */
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.PropertyWrappers;
using Newtonsoft.Json.Linq;
using System;


namespace Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns.Column
{
    public partial class ColumnJson : JsonElementContainerBase
    {
        // Alternate way to intiate
        protected override Boolean IsContainerSerialized => true;

        // "fieldName": "RecordCode",
        // "width": 100
        private readonly JsonElementProperty<String> _lazyField;

        /// <summary>
        /// Column name
        /// </summary>
        public String Field
        {
            get => _lazyField.Value;
            set
            {
                _lazyField.Value = value;
            }
        }

    } // Class
} // NameSpace
