using System;
using System.Collections.Generic;
using System.Linq;
using Velrinex.Client.Common.Utils;

namespace Velrinex.Client.Common.Lua.UserInterface;

/// <summary>
/// A data type for storing a simple time in a Lua script.
/// </summary>
public class LuaTime
{
    public const string DisplayFormat = "HH:mm";
    public int Hour { get; set; }
    public int Minute { get; set; }

    /// <summary>
    /// Create a LuaTime instance from a string.
    /// </summary>
    /// <param name="text">The time in the format defined by <see cref="DisplayFormat"/>.</param>
    /// <returns>A LuaTime instance created based on the given <paramref name="text"/>.</returns>
    /// <exception cref="ArgumentException">Thrown if the given <paramref name="text"/> is null or empty.</exception>
    /// <exception cref="FormatException">Thrown if the given string has an invalid format.</exception>
    public static LuaTime Parse(string text)
    {
        // Empty text is rejected here too, although the message only mentions null.
        if (string.IsNullOrEmpty(text))
        {
            throw new ArgumentException($"Cannot parse {nameof(text)}. {nameof(text)} is null.");
        }

        List<int?> numbers;
        // Exactly one colon is required, so "7", "07:30:00" and "7::30" all fail before any number
        // parsing.
        var timeParts = text.Split(':');
        if (timeParts.Length != 2)
        {
            throw new FormatException($"Cannot parse {nameof(text)}. {text} must be in the format {DisplayFormat}.");
        }

        // Parts that fail to parse are dropped, so a count of two means both hour and minute
        // parsed. No range check follows, so "25:99" is accepted as given.
        numbers = timeParts.Select(numText => numText.ToNullableInt32Safe()).Where(nullable => nullable.HasValue).ToList();
        if (numbers.Count == 2)
        {
            var time = new LuaTime();
            time.Hour = numbers[0]!.Value;
            time.Minute = numbers[1]!.Value;
            return time;
        }

        throw new FormatException($"Cannot parse {nameof(text)}. {text} must be in the format {DisplayFormat}.");
    }

    /// <inheritdoc />
    public override string ToString()
    {
        // Each value is zero-padded to at least two digits: hour 7 and minute 5 print as "07:05",
        // while hour 123 prints as "123".
        return $"{Hour:00}:{Minute:00}";
    }
}
