/*
 * Base for XML parsers whose root is an XElement. Text goes through XElement.Parse, and fast
 * serialization leaves out indentation.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.Base
{
    using System.Xml.Linq;

    public abstract class XElementContainerBase : ConcreteParserBase<XElement>
    {
        public XElement RootXml
        {
            // RootXml is another name for Root. Setting the same reference again is skipped.
            get => Root;
            protected set
            {
                if (Root == value)
                {
                    return;
                }

                Root = value;
            }
        }

        protected XElementContainerBase()
        {
        }

        protected XElementContainerBase(string text) : base(text)
        {
        }

        protected XElementContainerBase(XElement root) : base(root)
        {
        }

        public override string SerializeFast() => Root.ToString(SaveOptions.DisableFormatting);

        /// <summary>
        /// XElement.Parse throws on malformed XML or on text without a single root element.
        /// </summary>
        protected static XElement ParseImpl(string text) => XElement.Parse(text);

        protected override XElement Parse(string text) => ParseImpl(text);
    }
}
