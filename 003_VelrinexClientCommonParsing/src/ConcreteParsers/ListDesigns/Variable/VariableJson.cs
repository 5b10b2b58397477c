/*
 * Wraps one list-design variable node: a string Name and an untyped Value, both read from Root by
 * literal keys.
 */
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.PropertyWrappers;
using Velrinex.Client.Common.Parsing.PropertyWrappers.Generic;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns.Variable
{
    public class VariableJson : JsonElementContainerBase
    {
        private readonly JsonElementProperty<string> name;
        private readonly GenericJsonElementProperty value;

        public VariableJson(JContainer rootJson) : base(rootJson)
        {
            this.name = new JsonElementProperty<string>(Root, "Name", DefaultConverters.ConvertStringSafe(), default);
            this.value = new GenericJsonElementProperty(Root, "Value");
        }

        /// <summary>
        /// Overridden to false, the same as in VisibleIconJson.
        /// </summary>
        protected override bool IsContainerSerialized => false;

        public string Name
        {
            get => this.name.Value;
            set => this.name.Value = value;
        }

        /// <summary>
        /// Exposes the GenericJsonElementProperty wrapper itself, for callers that need more than
        /// the object Value below.
        /// </summary>
        public GenericJsonElementProperty ValueProperty => this.value;
        public object Value
        {
            get => this.value.Value;
            set => this.value.Value = value;
        }
    }
}
