/*
 * Pairs a wrapper list with an XElement whose child elements back the wrappers, in the same way as
 * the JSON list. Each change edits the container's children first and then the wrapper list.
 * Positions are counted over child elements only, so text or comment nodes inside the container do
 * not shift the indexes.
 */
namespace Velrinex.Client.Common.Parsing.Collections
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using Velrinex.Client.Common.Logging;
    using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
    using Velrinex.Client.Common.Utils.Helpers;

    public class XElementList<TxElementContainer> : ParserListBase<TxElementContainer, XElement>
        where TxElementContainer : XElementContainerBase
    {
        public XElementList(XElement xElementContainerNode, List<TxElementContainer> list) : base(xElementContainerNode,
            list)
        {
        }

        public override void RemoveAt(int index)
        {
            Remove(List[index]);
        }

        public override bool Remove(TxElementContainer item)
        {
            // XNode.Remove throws when the node has no parent, which is why the parent is checked
            // first.
            if (item.RootXml.Parent != null)
            {
                item.RootXml.Remove();
            }

            return base.Remove(item);
        }

        public override void Clear()
        {
            // Only the child elements go; the container's attributes and other nodes stay.
            ContainerNode.Elements().Remove();
            base.Clear();
        }

        public override void Add(TxElementContainer item)
        {
            ContainerNode.Add(item.RootXml);
            base.Add(item);
        }

        public override void Insert(int index, TxElementContainer item)
        {
            // An index equal to Count is refused here, so appending has to go through Add.
            if (index < 0 || index >= List.Count)
            {
                throw Log.Error(this, $"{nameof(index)}:\t{index}|({0}..{List.Count})",
                    new System.IndexOutOfRangeException());
            }

            // Finds the child element at that index and adds the new element just before it.
            ContainerNode.Elements().Skip(index).Take(1).Single()
                .AddBeforeSelf(item.RootXml);
            base.Insert(index, item);
        }

        /// <summary>
        /// Lists each wrapper's XML instead of the wrapper's own ToString.
        /// </summary>
        protected override string ListToString() =>
            $"[ {List.Select(x => x.RootXml.ToString()).Join(", ")} ]";
    }
}
