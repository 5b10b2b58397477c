/*
 * Base class for wrappers that hold one value in Type and compare by that value. Json.NET
 * serializes only Type, under the key "T". Equals(object) also requires the same runtime type. The
 * operators and the typed Equals compare the values alone. GetHashCode hashes Type only, so a
 * wrapper used as a dictionary key keeps its bucket only while Type stays unchanged.
 */
using System.Collections.Generic;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Common.Wrappers;
using Newtonsoft.Json;

namespace Velrinex.Client.Common.Wrappers
{
    // example: https://stackoverflow.com/questions/17218504/properly-implementing-iequatable
    // Use a class and not a struct, so it will be reference type, otherwise it will be value type
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class EnumerableWrapper<T> : System.IEquatable<EnumerableWrapper<T>>
    {
        [JsonProperty("T")]
        public T Type { get; set; }

        public static bool operator ==(EnumerableWrapper<T> left, EnumerableWrapper<T> right)
        {
            // The default comparer settles nulls first: two nulls are equal and one null is
            // unequal. It then calls the typed Equals below, which does not check runtime type.
            return EqualityComparer<EnumerableWrapper<T>>.Default.Equals(left, right);
        }

        public static implicit operator T(EnumerableWrapper<T> wrapper)
        {
            // Lets a wrapper stand in wherever a T is expected. A null wrapper makes this throw
            // NullReferenceException.
            return wrapper.Type;
        }

        public static bool operator !=(EnumerableWrapper<T> left, EnumerableWrapper<T> right)
        {
            return !(EqualityComparer<EnumerableWrapper<T>>.Default.Equals(left, right));
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Two different subclasses holding equal Type values are unequal here.
            if (obj.GetType() != this.GetType()) return false;

            return Equals((EnumerableWrapper<T>)obj);
        }

        public bool Equals(EnumerableWrapper<T> other)
        {
            return !ReferenceEquals(other, null) && (ReferenceEquals(this, other) || EqualityComparer<T>.Default.Equals(Type, other.Type));
        }

        public override int GetHashCode()
        {
            // A null Type hashes to 0 with the default comparer.
            return EqualityComparer<T>.Default.GetHashCode(Type);
        }
    }
}
