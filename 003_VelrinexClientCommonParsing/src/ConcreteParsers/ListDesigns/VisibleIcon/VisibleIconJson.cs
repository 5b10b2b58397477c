/*
 * Maps one visible-icon entry to Name, IsVisible and ScriptName properties. Each is backed by a
 * wrapper over Root with a literal key and reads and writes straight through.
 */
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.PropertyWrappers;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns.VisibleIcon
{
    public class VisibleIconJson : JsonElementContainerBase
    {
        private readonly JsonElementProperty<string> name;
        private readonly JsonElementProperty<bool> isVisible;
        private readonly JsonElementProperty<string> scriptName;

        public VisibleIconJson(JContainer rootJson) : base(rootJson)
        {
            // Keys are literal strings rather than constants, so each JSON key and its property
            // name are kept in step by hand.
            this.name = new JsonElementProperty<string>(Root, "Name", DefaultConverters.ConvertStringSafe(), default);
            // ConvertBoolSafe gets no explicit fallback here, and the default is default(bool),
            // which is false; ColumnJson passes false to both.
            this.isVisible = new JsonElementProperty<bool>(Root, "IsVisible", DefaultConverters.ConvertBoolSafe(), default);
            this.scriptName = new JsonElementProperty<string>(Root, "ScriptName", DefaultConverters.ConvertStringSafe(), default);
        }

        /// <summary>
        /// Returns false, matching VariableJson.
        /// </summary>
        protected override bool IsContainerSerialized => false;

        public string Name
        {
            get => this.name.Value;
            set => this.name.Value = value;
        }
        public bool IsVisible
        {
            get => this.isVisible.Value;
            set => this.isVisible.Value = value;
        }
        public string ScriptName
        {
            get => this.scriptName.Value;
            set => this.scriptName.Value = value;
        }
}
}
