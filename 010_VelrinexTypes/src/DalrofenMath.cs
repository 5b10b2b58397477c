/*
 * Rounds a double to a number of decimal places, midpoints away from zero, by trimming binary
 * noise in double arithmetic and then rounding exactly in decimal.
 */
using System;

namespace Velrinex.Types
{
    [Obsolete("Use Velrinex.Server.Implementation.VelrinexMath instead.")]
    public abstract class DalrofenMath
    {
        /// <summary>
        /// decimalPlaces must lie between 0 and 9, as decimalPlaces + 6 is passed to Math.Round as
        /// its digit count.
        /// </summary>
        public static double Round(double value, int decimalPlaces = 2)
        {
            // Convert.ToDouble to fix error
            // Use this method instead of Math.Round:
            // Math.Round(62.045, 2, MidpointRounding.AwayFromZero) = 62.04
            // Round(62.045, 2) = 62.05
            if (!double.IsNaN(value) && !double.IsInfinity(value))
                return Convert.ToDouble(
                    Math.Round(
                        Convert.ToDecimal(Math.Round(value, decimalPlaces + 6)),
                        decimalPlaces, MidpointRounding.AwayFromZero));
            else
                return value;
        }
    }
}
