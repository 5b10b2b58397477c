using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Velrinex.Client.Common.Logging
{
    /// <summary>
    /// Traces of a method's run: StartMethodTrace writes a trace line when the method starts, and
    /// the scope it returns writes one with the time taken when it is disposed (at the end of the
    /// caller's using block).
    /// </summary>
    public static class Trace
    {
        public static IDisposable StartMethodTrace(string message, [CallerMemberName] string method = null)
        {
            return new MethodTrace(message, method);
        }

        private sealed class MethodTrace : IDisposable
        {
            private readonly string message;
            private readonly string method;
            private readonly Stopwatch watch = Stopwatch.StartNew();

            public MethodTrace(string message, string method)
            {
                this.message = message;
                this.method = method;
                Log.Trace(nameof(Trace), $"start: {message}", method: method);
            }

            public void Dispose()
            {
                Log.Trace(nameof(Trace), $"end ({watch.ElapsedMilliseconds} ms): {message}", method: method);
            }
        }
    }
}
