/*
 * Maps fixed identifier strings for time units onto DateTime arithmetic. Callers pass one of the
 * constants below and a count, and AddTimeSpanToDateTime dispatches to the matching DateTime Add
 * method, deriving weeks from days and quarters from months.
 */
using System;

namespace Velrinex.Types
{
    public abstract class PeriodFrequencies
    {
        /// <summary>
        /// These are const, so their values are copied into calling assemblies at build time, and
        /// changing one means rebuilding every caller. The switch matches them by exact,
        /// case-sensitive string comparison.
        /// </summary>
        public const string Millisecond = "fea15b8c-ed3e-454d-8f07-25f1a1be066a";
        public const string Second = "7585eeab-81f4-445f-b747-f66c82a3051f";
        public const string Minute = "1c7271c5-d65d-4b5d-a91f-b6afac895231";
        public const string Hour = "a93845b4-f69f-4996-95b5-3b3e34a87989";
        public const string Day = "4a9c239c-e177-41e3-9e72-3b5328b00959";
        public const string Week = "82138a2f-55fd-492a-8465-ba3564de56d1";
        public const string Month = "de1b2a32-44ab-4bfb-aa13-3ad45e741c41";
        public const string Quarter = "5ecae80e-a2f5-4954-8b64-9486cca34853";
        public const string Year = "5fdff77c-346a-44ac-bc2a-4fa12fe4dac7";

        public static DateTime AddTimeSpanToDateTime(DateTime dateTime, string periodFrequencyGuidToAdd, int periodSizeToAdd = 1)
        {
            switch (periodFrequencyGuidToAdd)
            {
                case Day:
                    return dateTime.AddDays(periodSizeToAdd);
                case Hour:
                    return dateTime.AddHours(periodSizeToAdd);
                case Millisecond:
                    return dateTime.AddMilliseconds(periodSizeToAdd);
                case Minute:
                    return dateTime.AddMinutes(periodSizeToAdd);
                case Month:
                    return dateTime.AddMonths(periodSizeToAdd);
                // A quarter is three calendar months, so month-end clamping applies: 31 January
                // plus one quarter becomes AddMonths(3), which lands on 30 April.
                case Quarter:
                    return dateTime.AddMonths(periodSizeToAdd * 3);
                case Second:
                    return dateTime.AddSeconds(periodSizeToAdd);
                case Week:
                    return dateTime.AddDays(periodSizeToAdd * 7);
                case Year:
                    return dateTime.AddYears(periodSizeToAdd);
                // Any other string, including null, ends here.
                default:
                    throw new Exception("Parameter for periodFrequencyGuidToAdd known!");
            }
        }
    }
}
