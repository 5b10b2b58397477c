using System;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The trace helper of the grid's selection filter (VelrinexGrid.CreateSelectionFilter): F writes a
    /// trace line, FG builds its line only when written and tags it with the caller's step number, VS
    /// gives the text from a position on.
    /// </summary>
    internal static class cQ
    {
        public static void F(string message)
        {
            Log.Trace(typeof(cQ), message);
        }

        public static void FG(Func<string> message, int step)
        {
            Log.Trace(typeof(cQ), message(), null, step.ToString());
        }

        /// <summary>
        /// The text from position start on: VS("-42", 1) is "42"; VS(text) is the whole text.
        /// </summary>
        public static string VS(string text, int start = 0)
        {
            return text.Substring(start);
        }
    }
}
