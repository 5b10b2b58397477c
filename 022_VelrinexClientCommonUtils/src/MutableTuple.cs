namespace Velrinex.Client.Common.Utils
{
    /// <summary>
    /// A mutable Tuple implementation
    /// </summary>
    public class MutableTuple<T1, T2>
    {
        /// <summary>
        /// Factory method to create a MutableTuple
        /// </summary>
        public static MutableTuple<T1, T2> Create(T1 item1, T2 item2)
        {
            // Built through Set, so both items are assigned in one place.
            var res = new MutableTuple<T1, T2>();
            res.Set(item1, item2);
            return res;
        }

        /// <summary>
        /// method to set values to tuple
        /// </summary>
        public void Set(T1 item1, T2 item2)
        {
            // The fields are public and unsynchronised, so Item1 and Item2 can be read or written
            // separately at any time.
            Item1 = item1;
            Item2 = item2;
        }

        /// <summary>
        /// Item #1
        /// </summary>
        public T1 Item1;

        /// <summary>
        /// Item #2
        /// </summary>
        public T2 Item2;
    }
}
