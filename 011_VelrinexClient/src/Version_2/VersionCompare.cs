/*
 * Decides whether one dotted version string is at most another by comparing up to four integer
 * parts in order, where the first differing part decides and fully equal versions count as
 * less-or-equal.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Velrinex.Client.Version_2
{
    class VersionCompare
    {
        public static bool LessOrEqual(string valueLeft, string valueRight)
        {
            List<string> labels = valueLeft.Split('.').ToList();

            while (labels.Count < 4)
                labels.Add("0");

            // Convert.ToInt32 throws FormatException on a non-numeric or empty part, such as in
            // "1..2".
            var leftSplitted = labels.Select(x => Convert.ToInt32(x)).ToArray();

            labels = valueRight.Split('.').ToList();

            while (labels.Count < 4)
                labels.Add("0");

            var rightSplitted = labels.Select(x => Convert.ToInt32(x)).ToArray();

            if (leftSplitted[0] < rightSplitted[0])
                return true;
            if (leftSplitted[0] > rightSplitted[0])
                return false;

            if (leftSplitted[1] < rightSplitted[1])
                return true;
            if (leftSplitted[1] > rightSplitted[1])
                return false;

            if (leftSplitted[2] < rightSplitted[2])
                return true;
            if (leftSplitted[2] > rightSplitted[2])
                return false;

            if (leftSplitted[3] > rightSplitted[3])
                return false;

            return true;
        }
    }
}
