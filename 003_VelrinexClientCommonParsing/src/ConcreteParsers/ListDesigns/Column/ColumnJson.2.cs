using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.PropertyWrappers;
using Newtonsoft.Json.Linq;
using System;


namespace Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns.Column
{
    /// <summary>
    /// One visible column of a list design, pairing the JSON field name with its width.
    /// </summary>
    public class ColumnJson : JsonElementContainerBase
    {
        ///ctor
        public ColumnJson(JContainer rootJson) : base(rootJson)
        {
            // To avoid "virtual" fun call in the ctor (https://resharper-support.jetbrains.com/hc/en-us/articles/360001912419)
            _lazyField = new JsonElementProperty<String>(Root, "fieldName", DefaultConverters.ConvertStringSafe(""), default(String));
            // A missing or unparseable "width" reads as 0 rather than failing, so a width of 0
            // also stands for "not given".
            _lazyWidth = new JsonElementProperty<Double>(Root, "width", DefaultConverters.ConvertDoubleSafe(0d), default(Double));
        }

        // Alternate way to intiate
        protected override Boolean IsContainerSerialized => true;

        // "fieldName": "RecordCode",
        // "width": 100
        private readonly JsonElementProperty<String> _lazyField;

        private readonly JsonElementProperty<Double> _lazyWidth;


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

        /// <summary>
        /// Width of the column
        /// </summary>
        public Double Width
        {
            get => _lazyWidth.Value;
            set
            {
                // Width is written unchecked; negative or zero values are stored as given.
                _lazyWidth.Value = value;
            }
        }


    } // Class
} // NameSpace
