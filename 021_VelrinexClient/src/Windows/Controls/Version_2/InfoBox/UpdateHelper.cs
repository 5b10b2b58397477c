/*
 * Checks for application updates by running an updater executable from the application base
 * directory with a check argument, then mapping its exit code to a result. RunUpdater starts the
 * same executable with no arguments and does not wait for it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

// ReSharper disable once CheckNamespace
namespace Velrinex.Client.Windows.Controls.Version_2.InfoBox
{
    public abstract class UpdateHelper
    {
        private static string GetUpdaterPath()
        {
            // No separator is inserted, so this relies on BaseDirectory ending with one.
            return $"{AppDomain.CurrentDomain.BaseDirectory}Velrinex.Client.Updater.exe";
        }

        public static async Task<UpdateCheckResult> CheckForUpdates()
        {
            if (!File.Exists(GetUpdaterPath()))
            {
                return UpdateCheckResult.UpdaterNotFound;
            }

            var check = Task.Run(() =>
            {
                using var proc = Process.Start(GetUpdaterPath(), "--check");
                proc.WaitForExit();
                return proc.ExitCode;
            });

            // Waits at most 4000 ms. After a timeout, a generic exception is thrown while the
            // background task keeps waiting on the process.
            if (await Task.WhenAny(check, Task.Delay(4000)) != check)
            {
                throw new Exception();
            }

            var exitCode = await check;
            
            // Only this exit code and 0 are recognised. Any other code reaches the final throw.
            if (exitCode == -536870895)
            {
                return UpdateCheckResult.NoUpdatesAvailable;
            }
            
            if (exitCode == 0)
            {
                return UpdateCheckResult.UpdatesAvailable;
            }

            throw new Exception($"Update Check finished with unknown exit code {exitCode}");
        }

        public static void RunUpdater()
        {
            Process.Start(GetUpdaterPath(), string.Empty);
        }

        public enum UpdateCheckResult
        {
            UpdaterNotFound,
            UpdatesAvailable,
            NoUpdatesAvailable
        }
    }
}
