/*
 * Holds three parameter-only marker attributes, an abstract exception base, a lock-guarded list
 * and a set of lenient conversion helpers. BaseException passes an instance, a type or a class
 * name, plus a member name, to ExceptionUtils.BuildMessage, which formats the result as tag:msg.
 * ConcurrentList<T> wraps a List<T> and takes one private lock in each member, so single calls
 * never interleave, while enumeration works on a copy. Every ConvertExtensions method follows the
 * same pattern: null or blank input gives null, any exception gives null, and otherwise the
 * System.Convert result is returned.
 */
using System;
using System.Collections.Generic;

namespace Fake.Test.Rest.Util
{
    /// <summary>
    /// Marker with no members, limited to parameters; with no access modifier it is internal to
    /// this assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    class LockAttribute : Attribute { }
}

namespace Fake.Test.UserBusinessLogic.Models
{
    /// <summary>
    /// Same kind of parameter-only marker; because the name lacks the Attribute suffix, it is
    /// written in full as [ConfProp].
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    class ConfProp : Attribute { }
}

namespace Fake.Test.UserBusinessLogic.Sys
{
    /// <summary>
    /// Parameter-only marker, internal like the others, written as [QueueProp].
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    class QueueProp : Attribute { }
}

namespace Velrinex.Client.Common.Util
{
    public abstract class BaseException : Exception
    {
        /// <summary>
        /// With no arguments the message is the empty string and there is no inner exception; the
        /// message is used as given and is not run through ExceptionUtils.
        /// </summary>
        public BaseException(string message = "", Exception innerException = null) : base(message, innerException) { }

        /// <summary>
        /// The message names where the fault was found: the instance (or the type, or the class
        /// name) and the calling member.
        /// </summary>
        public BaseException(object instance, string msg, string callerMemberName)
            : base(Utils.ExceptionUtils.BuildMessage(instance, msg, callerMemberName)) { }

        /// <summary>
        /// As with the instance variant, BuildMessage formats the text as tag:msg; when msg is null
        /// or whitespace, the last two characters of the tag are cut off and msg becomes empty.
        /// </summary>
        public BaseException(Type type, string msg, string callerMemberName)
            : base(Utils.ExceptionUtils.BuildMessage(type, msg, callerMemberName)) { }

        public BaseException(string className, string msg, string callerMemberName)
            : base(Utils.ExceptionUtils.BuildMessage(className, msg, callerMemberName)) { }


    }
}

namespace Velrinex.Client.Common.Utils
{
    public class ConcurrentList<T> : IList<T>
    {
        /// <summary>
        /// The list that holds the items; it is read or changed only while the sync object below is
        /// locked.
        /// </summary>
        private readonly List<T> ConcurrentListInternalContainer;
        /// <summary>
        /// A private lock object, so no outside code can lock it and block the list's members.
        /// </summary>
        private readonly object ConcurrentListInternalSyncObject;

        public ConcurrentList()
        {
            this.ConcurrentListInternalContainer = new List<T>();
            this.ConcurrentListInternalSyncObject = new object();
        }
       
        public IEnumerator<T> GetEnumerator()
        {
            lock (this.ConcurrentListInternalSyncObject)
            {
                // The lock is held only while a copy of the list is taken. The caller then
                // iterates over that copy, so later changes to the list do not affect it.
                return new List<T>(this.ConcurrentListInternalContainer).GetEnumerator();
            }
        }
        /// <summary>
        /// The non-generic path uses the same snapshot, so it copies the whole list on each call
        /// too.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Each member holds the lock only for its own call; a Count read followed by an indexer
        /// read is two separate locked steps.
        /// </summary>
        public void Add(T item)
        {
            lock (this.ConcurrentListInternalSyncObject)
            {
                this.ConcurrentListInternalContainer.Add(item);
            }
        }

        public void Clear()
        {
            lock (this.ConcurrentListInternalSyncObject)
            {
                this.ConcurrentListInternalContainer.Clear();
            }
        }

        /// <summary>
        /// Comparison uses the default equality comparer of T, as List&lt;T&gt; does; IndexOf and
        /// Remove match items the same way.
        /// </summary>
        public bool Contains(T item)
        {
            lock (this.ConcurrentListInternalSyncObject)
            {
                return this.ConcurrentListInternalContainer.Contains(item);
            }
        }

        /// <summary>
        /// Copies under the lock, so the array gets one consistent state; List&lt;T&gt; throws if
        /// the array is too short from arrayIndex.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (this.ConcurrentListInternalSyncObject)
            {
                this.ConcurrentListInternalContainer.CopyTo(array, arrayIndex);
            }
        }
        /// <summary>
        /// Removes only the first matching item and returns false when none is found.
        /// </summary>
        public bool Remove(T item)
        {
            lock (this.ConcurrentListInternalSyncObject)
            {
                return this.ConcurrentListInternalContainer.Remove(item);
            }
        }

        /// <summary>
        /// The index of the first item that matches, or -1.
        /// </summary>
        public int FindIndex(Predicate<T> match)
        {
            // The predicate runs while the lock is held, so a slow predicate holds up every other
            // caller until it returns.
            lock (this.ConcurrentListInternalSyncObject)
            {
                return this.ConcurrentListInternalContainer.FindIndex(match);
            }
        }

        public int Count
        {
            get
            {
                lock (this.ConcurrentListInternalSyncObject)
                {
                    return this.ConcurrentListInternalContainer.Count;
                }
            }
        }

        /// <summary>
        /// Always false: every change goes through the locked members.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        public int IndexOf(T item)
        {
            lock (this.ConcurrentListInternalSyncObject)
            {
                return this.ConcurrentListInternalContainer.IndexOf(item);
            }
        }

        /// <summary>
        /// The index may range from 0 up to and including Count, so an insert at Count appends;
        /// outside that range List&lt;T&gt; throws ArgumentOutOfRangeException.
        /// </summary>
        public void Insert(int index, T item)
        {
            lock (this.ConcurrentListInternalSyncObject)
            {
                this.ConcurrentListInternalContainer.Insert(index, item);
            }
        }

        public void RemoveAt(int index)
        {
            lock (this.ConcurrentListInternalSyncObject)
            {
                this.ConcurrentListInternalContainer.RemoveAt(index);
            }
        }


        /// <summary>
        /// Both the get and the set accept 0 to Count-1 only; a value read here can be stale by the
        /// time the caller uses it.
        /// </summary>
        public T this[int index]
        {
            get
            {
                lock (this.ConcurrentListInternalSyncObject)
                {
                    return this.ConcurrentListInternalContainer[index];
                }
            }
            set
            {
                lock (this.ConcurrentListInternalSyncObject)
                {
                    this.ConcurrentListInternalContainer[index] = value;
                }
            }
        }

        /// <summary>
        /// The whole range is added under one lock, so other threads see either none of the new
        /// items or all of them.
        /// </summary>
        public void AddRange(IEnumerable<T> elements)
        {
            lock (this.ConcurrentListInternalSyncObject)
            {
                this.ConcurrentListInternalContainer.AddRange(elements);
            }
        }
    }
}

namespace Velrinex.Client.Common.Utils
{
    public static class ConvertExtensions
    {
        /// <summary>
        /// Convert.ToBoolean accepts "True" or "False" in any case, or a number where nonzero means
        /// true; a string such as "1" fails and gives null.
        /// </summary>
        public static bool? ToNullableBooleanSafe(this object value)
        {
            bool? result;
            try
            {
                // The ToString call is inside the try, so a ToString that throws also gives null
                // instead of an exception.
                if (string.IsNullOrWhiteSpace(value?.ToString()))
                {
                    result = null;
                }
                else
                {
                    result = Convert.ToBoolean(value);
                }

            }
            catch
            {
                // The bare catch absorbs format, overflow and invalid-cast errors alike, so the
                // caller cannot tell bad input from missing input.
                result = null;
            }

            return result;
        }
        /// <summary>
        /// Out-of-range values give null; for example, 300 fails to fit in a byte, Convert throws
        /// OverflowException, and the catch returns null.
        /// </summary>
        public static byte? ToNullableByteSafe(this object value)
        {
            byte? result;
            try
            {
                if (string.IsNullOrWhiteSpace(value?.ToString()))
                {
                    result = null;
                }
                else
                {
                    result = Convert.ToByte(value);
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }
        /// <summary>
        /// A string must be exactly one character long; "ab" throws in Convert.ToChar and gives
        /// null.
        /// </summary>
        public static char? ToNullableCharSafe(this object value)
        {
            char? result;
            try
            {
                if (string.IsNullOrWhiteSpace(value?.ToString()))
                {
                    result = null;
                }
                else
                {
                    result = Convert.ToChar(value);
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }
        /// <summary>
        /// Strings are parsed with the current culture, so "03/04/2020" may mean March or April
        /// depending on the machine.
        /// </summary>
        public static DateTime? ToNullableDateTimeSafe(this object value)
        {
            DateTime? result;
            try
            {
                if (string.IsNullOrWhiteSpace(value?.ToString()))
                {
                    result = null;
                }
                else
                {
                    result = Convert.ToDateTime(value);
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }

        public static decimal? ToNullableDecimalSafe(this object value)
        {
            decimal? result;
            try
            {
                if (string.IsNullOrWhiteSpace(value?.ToString()))
                {
                    result = null;
                }
                else
                {
                    result = Convert.ToDecimal(value);
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }
        /// <summary>
        /// Parsing is culture-dependent: "1.5" reads as 1.5 under a culture that uses a dot as the
        /// decimal separator but fails under one that uses a comma.
        /// </summary>
        public static double? ToNullableDoubleSafe(this object value)
        {
            double? result;
            try
            {
                if (string.IsNullOrWhiteSpace(value?.ToString()))
                {
                    result = null;
                }
                else
                {
                    result = Convert.ToDouble(value);
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }

        public static short? ToNullableInt16Safe(this object value)
        {
            short? result;
            try
            {
                if (string.IsNullOrWhiteSpace(value?.ToString()))
                {
                    result = null;
                }
                else
                {
                    result = Convert.ToInt16(value);
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }
        /// <summary>
        /// A fractional double is rounded to the nearest even integer: 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        public static int? ToNullableInt32Safe(this object value)
        {
            int? result;
            try
            {
                if (string.IsNullOrWhiteSpace(value?.ToString()))
                {
                    result = null;
                }
                else
                {
                    result = Convert.ToInt32(value);
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }
        public static long? ToNullableInt64Safe(this object value)
        {
            long? result;
            try
            {
                if (string.IsNullOrWhiteSpace(value?.ToString()))
                {
                    result = null;
                }
                else
                {
                    result = Convert.ToInt64(value);
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }
        public static sbyte? ToNullableSByteSafe(this object value)
        {
            sbyte? result;
            try
            {
                if (string.IsNullOrWhiteSpace(value?.ToString()))
                {
                    result = null;
                }
                else
                {
                    result = Convert.ToSByte(value);
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }
        public static float? ToNullableSingleSafe(this object value)
        {
            float? result;
            try
            {
                if (string.IsNullOrWhiteSpace(value?.ToString()))
                {
                    result = null;
                }
                else
                {
                    result = Convert.ToSingle(value);
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }
        /// <summary>
        /// Negative input such as -1 throws OverflowException in Convert, so the result is null,
        /// not a wrapped value.
        /// </summary>
        public static ushort? ToNullableUInt16Safe(this object value)
        {
            ushort? result;
            try
            {
                if (string.IsNullOrWhiteSpace(value?.ToString()))
                {
                    result = null;
                }
                else
                {
                    result = Convert.ToUInt16(value);
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }
        public static uint? ToNullableUInt32Safe(this object value)
        {
            uint? result;
            try
            {
                if (string.IsNullOrWhiteSpace(value?.ToString()))
                {
                    result = null;
                }
                else
                {
                    result = Convert.ToUInt32(value);
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }
        public static ulong? ToNullableUInt64Safe(this object value)
        {
            ulong? result;
            try
            {
                if (string.IsNullOrWhiteSpace(value?.ToString()))
                {
                    result = null;
                }
                else
                {
                    result = Convert.ToUInt64(value);
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }
    }
}
