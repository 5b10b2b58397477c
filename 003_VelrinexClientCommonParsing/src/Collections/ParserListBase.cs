/*
 * Base for lists that pair a wrapper list with the parsed node that holds the wrapped items.
 * Reading, searching, counting and copying act on List alone. The mutating members are virtual and
 * here change only List; derived lists override them to edit the node as well. RemoveAt and the
 * indexer setter call Remove, Add and Insert rather than List directly, so those overrides are
 * also reached from these paths.
 */
namespace Velrinex.Client.Common.Parsing.Collections
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Velrinex.Client.Common.Logging;
    using Velrinex.Client.Common.Utils.Helpers;

    public abstract class ParserListBase<TContainerWrapper, TWrapper> : IList<TContainerWrapper>
    {
        private TWrapper containerNode;

        private List<TContainerWrapper> iList;

        /// <summary>
        /// Stores the node and list as passed. Nothing here checks that they hold matching items,
        /// so the caller must build them in step.
        /// </summary>
        public ParserListBase(TWrapper containerNode, List<TContainerWrapper> list)
        {
            ContainerNode = containerNode;
            List = list;
        }

        public TWrapper ContainerNode
        {
            get => containerNode;
            private set => containerNode = value;
        }

        public List<TContainerWrapper> List
        {
            get => iList;
            private set => iList = value;
        }

        /// <summary>
        /// Goes through the virtual Remove, so an override that detaches the node also runs when
        /// removing by index.
        /// </summary>
        public virtual void RemoveAt(int index)
        {
            Remove(List[index]);
        }

        /// <summary>
        /// Only the wrapper list changes here; the node is left as it is unless a derived class
        /// overrides this.
        /// </summary>
        public virtual bool Remove(TContainerWrapper item) => List.Remove(item);

        public virtual void Clear()
        {
            List.Clear();
        }

        public virtual void Add(TContainerWrapper item) => List.Add(item);

        public virtual void Insert(int index, TContainerWrapper item) => List.Insert(index, item);

        /// <summary>
        /// This public overload returns List's struct enumerator, so foreach over this type avoids
        /// boxing. The explicit interface versions serve callers that use IEnumerable.
        /// </summary>
        public List<TContainerWrapper>.Enumerator GetEnumerator() => List.GetEnumerator();

        IEnumerator<TContainerWrapper> IEnumerable<TContainerWrapper>.GetEnumerator() => List.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => List.GetEnumerator();

        public void CopyTo(Array array, int index)
        {
            ((ICollection) List).CopyTo(array, index);
        }

        public bool IsReadOnly => ((IList) List).IsReadOnly;

        /// <summary>
        /// The setter goes through RemoveAt and Insert so overrides update the container node too.
        /// </summary>
        public TContainerWrapper this[int index]
        {
            get => List[index];
            set
            {
                RemoveAt(index);
                // Insert rejects the position after the last entry, so that one goes through Add.
                if (index == Count)
                {
                    // Example: with three items, setting index 2 removes that item and leaves
                    // Count 2, so the new item is appended and lands at position 2. Setting index
                    // 0 also leaves Count 2, so the new item is inserted before the former item 1.
                    Add(value);
                }
                else
                {
                    Insert(index, value);
                }
            }
        }

        public int Count => List.Count;

        /// <summary>
        /// These search members delegate to List and see only the wrappers, not the container node.
        /// </summary>
        public int IndexOf(TContainerWrapper item) => List.IndexOf(item);

        public int IndexOf(TContainerWrapper item, int index, int count) => List.IndexOf(item, index, count);

        public int IndexOf(TContainerWrapper item, int index) => List.IndexOf(item, index);

        public int FindLastIndex(int startIndex, int count, Predicate<TContainerWrapper> match) =>
            List.FindLastIndex(startIndex, count, match);

        public int FindLastIndex(int startIndex, Predicate<TContainerWrapper> match) =>
            List.FindLastIndex(startIndex, match);

        public int FindLastIndex(Predicate<TContainerWrapper> match) => List.FindLastIndex(match);

        public TContainerWrapper FindLast(Predicate<TContainerWrapper> match) => List.FindLast(match);

        public int FindIndex(int startIndex, int count, Predicate<TContainerWrapper> match) =>
            List.FindIndex(startIndex, count, match);

        public int FindIndex(int startIndex, Predicate<TContainerWrapper> match) =>
            List.FindIndex(startIndex, match);

        public int FindIndex(Predicate<TContainerWrapper> match) => List.FindIndex(match);

        public void CopyTo(TContainerWrapper[] array, int arrayIndex)
        {
            List.CopyTo(array, arrayIndex);
        }

        public bool Contains(TContainerWrapper item) => List.Contains(item);

        protected virtual string ListToString() => $"[ {List.Select(x => x.ToString()).Join(", ")} ]";

        protected virtual string ContainerNodeToString()
        {
            var s = ContainerNode;
            return s.ToString();
        }

        /// <summary>
        /// Combines the type name with the node text and the list text. Derived lists change the
        /// last two parts through ContainerNodeToString and ListToString.
        /// </summary>
        public override string ToString() =>
            $"{GetType().Name}, Node: {ContainerNodeToString()}, Container: {ListToString()}";
    }
}
