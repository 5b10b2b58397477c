/*
 * Wraps a convertible value that serializes under JSON key T, hashes by that value and converts
 * back to it implicitly.
 */
using System;
using Newtonsoft.Json;

namespace Velrinex.Client.Windows.ControlsV2.Common;

[JsonObject(MemberSerialization.OptIn)]
public abstract class EnumerableWrapper<T> where T : IConvertible {
    [JsonProperty("T")] public T Type { get; set; }

    public override int GetHashCode() {
        var type = Type;
        return type.GetHashCode();
    }

    /// <summary>
    /// A null wrapper throws here, because Type is read without a check.
    /// </summary>
    public static implicit operator T(EnumerableWrapper<T> wrapper) {
        return wrapper.Type;
    }
}
