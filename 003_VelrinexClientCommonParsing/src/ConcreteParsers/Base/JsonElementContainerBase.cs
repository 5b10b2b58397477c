/*
 * Base for JSON parsers whose root is a Json.NET container. Text is parsed through a shared
 * helper, and fast serialization writes compact JSON.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.Base
{
    using Velrinex.Client.Common.Parsing.Utils.Helpers;
    using Newtonsoft.Json.Linq;

    public abstract class JsonElementContainerBase : ConcreteParserBase<JContainer>
    {
        protected JsonElementContainerBase()
        {
        }

        protected JsonElementContainerBase(string text) : base(text)
        {
        }

        protected JsonElementContainerBase(JContainer root) : base(root)
        {
        }

        protected virtual bool IsContainerSerialized => false;

        /// <summary>
        /// Formatting.None drops indentation and line breaks, while Serialize uses the token's
        /// default ToString.
        /// </summary>
        public override string SerializeFast() => Root.ToString(Newtonsoft.Json.Formatting.None);

        protected static JContainer ParseImpl(string text) => JsonNetHelpers.ParseJobjectSafe(text);

        protected override JContainer Parse(string text) => ParseImpl(text);
    }
}
