/*
 * Keeps a list of JSON wrappers in step with the JArray they came from. Add, Insert, Remove and
 * Clear each change the array node first, then the wrapper list through the base class. A
 * wrapper's index in List is expected to match the position of its Root token in the array, and
 * Insert relies on that.
 */
namespace Velrinex.Client.Common.Parsing.Collections
{
    using System.Collections.Generic;
    using System.Linq;
    using Velrinex.Client.Common.Logging;
    using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
    using Velrinex.Client.Common.Utils.Helpers;
    using Newtonsoft.Json.Linq;

    public class JsonElementList<TjsonElementContainer> :
        ParserListBase<TjsonElementContainer, JArray>
        where TjsonElementContainer : JsonElementContainerBase
    {
        public JsonElementList(JArray jsonArray, List<TjsonElementContainer> list) : base(jsonArray, list)
        {
        }

        public override void RemoveAt(int index)
        {
            Remove(List[index]);
        }

        public override bool Remove(TjsonElementContainer item)
        {
            // JToken.Remove throws when the token has no parent, so a root that is already
            // detached is only dropped from the list.
            if (item.Root.Parent != null)
            {
                item.Root.Remove();
            }

            return base.Remove(item);
        }

        public override void Clear()
        {
            ContainerNode.RemoveAll();
            base.Clear();
        }

        public override void Add(TjsonElementContainer item)
        {
            ContainerNode.Add(item.Root);
            base.Add(item);
        }

        public override void Insert(int index, TjsonElementContainer item)
        {
            // Unlike List.Insert, this refuses an index equal to Count, so appending must go
            // through Add. With three items, indexes 0 to 2 are accepted and 3 throws.
            if (index < 0 || index >= List.Count)
            {
                throw Log.Error(this, $"{nameof(index)}:\t{index}|({0}..{List.Count})",
                    new System.IndexOutOfRangeException());
            }

            // Takes the token now at that position and puts the new root in front of it, so the
            // array and the list shift the same way.
            ContainerNode.Skip(index).Take(1).Single()
                .AddBeforeSelf(item.Root);
            base.Insert(index, item);
        }

        /// <summary>
        /// Prints each wrapper's JSON token rather than the wrapper's own ToString.
        /// </summary>
        protected override string ListToString() =>
            $"[ {List.Select(x => x.Root.ToString()).Join(", ")} ]";

        protected override string ContainerNodeToString() => ContainerNode.ToString();
    }
}
