using System;

namespace Velrinex.Client.Common.Lua.Common
{
    /// <summary>
    /// Plain data holder with no range checks, so latitude and longitude are not limited to their
    /// valid degree ranges, and negative accuracy or speed values are kept as given. A default
    /// instance reports zero for every measure and the minimum timestamp.
    /// </summary>
    public class LuaPosition
    {
        /// <summary>
        /// Wert in Metern (m)
        /// </summary>
        public double Accuracy { get; set; }

        /// <summary>
        /// Wert in Metern (m)
        /// </summary>
        public double Altitude { get; set; }

        /// <summary>
        /// Wert in Metern (m)
        /// </summary>
        public double AltitudeAccuracy { get; set; }

        /// <summary>
        /// Wert in Grad (°)
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// Wert in Grad (°)
        /// </summary>
        public double Longitude { get; set; }

        /// <summary>
        /// Wert in Metern pro Sekunde (m/s)
        /// </summary>
        public double Speed { get; set; }

        /// <summary>
        /// Zeitstempel der Position
        /// </summary>
        public DateTimeOffset Timestamp { get; set; }
    }
}
