/*
 * Launches external programs through the operating system shell, either without waiting or on a
 * thread-pool task that waits for exit and yields the exit code. Each method builds its own
 * Process with UseShellExecute set, so the shell resolves the file name, which can also be a
 * document opened by its associated program. No state is shared between calls.
 */
using System.Diagnostics;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.Utils.Helpers
{
    public abstract class ProcessHelper
    {
        //---------------------------------------------------------------------

        public static Task<int> RunProcessAsync(string processName, string arguments)
        {
            // Task.Run moves the blocking WaitForExit onto a pool thread; exceptions from Start,
            // such as an unknown file name, surface when the returned task is awaited.
            return Task.Run(
                () =>
                {
                    var process = new Process
                    {
                        StartInfo =
                        {
                            FileName = processName,
                            Arguments = arguments,
                            UseShellExecute = true
                        }
                    };
                    if (!process.Start())
                    {
                        // The shell handed the request to a program that was already running, so
                        // there is no new process to wait on.
                        return 0;
                    }
                    process.WaitForExit();
                    
                    return process.ExitCode;
                });
        }

        //---------------------------------------------------------------------

        public static void Start(string processName, string arguments)
        {
            var process = new Process
            {
                StartInfo =
                {
                    FileName = processName,
                    Arguments = arguments,
                    UseShellExecute = true
                }
            };
            // Returns once the shell has started the program; its exit and exit code are not
            // observed here.
            process.Start();
        }

        //---------------------------------------------------------------------

        public static void Start(string processName)
        {
            // Same as the two-argument overload, with no arguments passed.
            var process = new Process {StartInfo = new ProcessStartInfo(processName) {UseShellExecute = true}};
            process.Start();
        }
    }
}
