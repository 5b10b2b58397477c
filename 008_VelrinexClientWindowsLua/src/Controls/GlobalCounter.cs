using System.Threading;

namespace Velrinex.Client.Windows.Lua.Controls
{
    /// <summary>
    /// A process-wide running number, used to give each script-built control a distinct name.
    /// </summary>
    internal static class GlobalCounter
    {
        private static int _value;

        /// <summary>
        /// The next number (1, 2, 3 ...); safe to call from several threads.
        /// </summary>
        internal static int GetNext()
        {
            return Interlocked.Increment(ref _value);
        }
    }
}
