/*
 * Holds an hour and a minute, compares and hashes by those two values, and parses one from text
 * such as "9:30".
 */
using System;
using Velrinex.Client.Windows.ControlsV2.Common;

namespace Velrinex.Client.Windows.ControlsV2.Date.ViewModel;

public class Time : ViewModelBase {
    private int _hour;
    private int _minute;

    public int Hour {
        get => _hour;
        set => _hour = value;
    }

    public int Minute {
        get => _minute;
        set => _minute = value;
    }

    protected bool Equals(Time other) {
        return Hour == other.Hour && Minute == other.Minute;
    }

    public override int GetHashCode() {
        // Equal times give equal hashes because the hash uses both fields that Equals compares.
        return (Hour * 397) ^ Minute;
    }

    public override string ToString() {
        return $"(H: {Hour}, M: {Minute})";
    }

    /// <summary>
    /// The object's text is split at colons, so "9:30" gives 9 and 30. A missing colon or a
    /// non-numeric part throws, and parts after the second are ignored.
    /// </summary>
    internal static Time ParseTime(object c) {
        var parts = c.ToString()!.Split(':');

        var time = new Time {
            Hour = int.Parse(parts[0]),
            Minute = int.Parse(parts[1])
        };
        return time;
    }

    public override bool Equals(object obj) {
        if (ReferenceEquals(this, obj)) return true;
        if (obj is null) return false;
        // Exact type matching means a derived instance never equals a plain Time.
        if (obj.GetType() != GetType()) return false;
        return Equals((Time) obj);
    }
}
