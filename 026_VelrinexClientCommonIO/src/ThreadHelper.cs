/*
 * Reports true only on a thread whose Name equals MainThreadName; unnamed threads report false.
 */
using System.Threading;

namespace Velrinex.Client.Common.IO
{
    public class ThreadHelper : IThreadHelper
    {
        public const string MainThreadName = "Main thread";

        public bool IsThisTheMainThread()
        {
            return Thread.CurrentThread.Name == MainThreadName;
        }
    }
}
