/*
 * Wraps a time-picker interval that defaults to 15 minutes, gives it a short label, and lists the
 * times of day on that grid. GetPossibleTimes asks GetScale for the number of steps per hour and
 * then yields one Time per step, starting at midnight.
 */
using System;
using System.Collections.Generic;
using Velrinex.Client.Windows.ControlsV2.Common;
using Velrinex.Client.Windows.ControlsV2.Date.Enumerables;
using Velrinex.Client.Windows.ControlsV2.Date.ViewModel;
using Newtonsoft.Json;

namespace Velrinex.Client.Windows.ControlsV2.Date.Wrappers;

[JsonObject(MemberSerialization.OptIn)]
public class TimePickerIntervalWrapper : EnumerableWrapper<TimePickerInterval> {
    public TimePickerIntervalWrapper() {
        Type = TimePickerInterval.M15;
    }

    public override string ToString() {
        var type = Type;
        // Unlisted values get an empty label.
        return type switch {
            TimePickerInterval.M1 => "1m",
            TimePickerInterval.M5 => "5m",
            TimePickerInterval.M10 => "10m",
            TimePickerInterval.M15 => "15m",
            TimePickerInterval.M20 => "20m",
            TimePickerInterval.M30 => "30m",
            TimePickerInterval.H1 => "1h",
            TimePickerInterval.H2 => "2h",
            TimePickerInterval.H4 => "4h",
            TimePickerInterval.H8 => "8h",
            TimePickerInterval.H12 => "12h",
            _ => string.Empty
        };
    }

    public IEnumerable<Time> GetPossibleTimes() {
        var scale = GetScale(Type);
        var delta = 0;
        // The loop runs 24 × scale times. For M15 the scale is 4, giving 96 steps. At step 5 the
        // hour is 5/4 truncated to 1, and the minute is 300/4 = 75 mod 60, which is 15.
        while (delta < 24 * scale) {
            yield return new Time {
                Hour = (int) (delta / scale),
                Minute = (int) ((delta * 60 / scale) % 60)
            };
            delta++;
        }
    }

    /// <summary>
    /// Returns the steps per hour, which is 60 divided by the interval in minutes, so H2 gives 0.5
    /// and 12 times a day. Unknown values fall back to 4, the same as M15.
    /// </summary>
    private static double GetScale(TimePickerInterval type) {
        return type switch {
            TimePickerInterval.M1 => 60,
            TimePickerInterval.M5 => 12,
            TimePickerInterval.M10 => 6,
            TimePickerInterval.M15 => 4,
            TimePickerInterval.M20 => 3,
            TimePickerInterval.M30 => 2,
            TimePickerInterval.H1 => 1,
            TimePickerInterval.H2 => 0.5,
            TimePickerInterval.H4 => 0.25,
            TimePickerInterval.H8 => 0.125,
            TimePickerInterval.H12 => 1 / 12d,
            _ => 4
        };
    }
}
