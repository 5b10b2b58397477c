using System;
using System.IO;
using System.Linq;
using Common.Logging;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.Logging;
using Velrinex.Client.Windows.Logging.Log4Net;
using Xunit;

namespace Velrinex.Tests.GitLogging
{
    // Sets the process-wide Common.Logging adapter, as LoggingTests does.
    [Collection("Common.Logging adapter")]
    public class LogDesktopTests
    {
        [Fact]
        public void LineLoggedAfterInitializeReachesTheMemoryAppenderAndTheFile()
        {
            var root = Path.Combine(Path.GetTempPath(), "velrinex-log-" + Guid.NewGuid().ToString("N"));
            // Switched on before Initialize, so the memory appender is part of the setup the test
            // reads back.
            LogDesktop.AddMemoryAppender = true;
            LogDesktop.Initialize(root, LogLevel.Info);

            Log.Warn(this, "disk almost full");
            // Debug is below the Info level, so this line must not reach the appender.
            Log.Debug(this, "below the level");

            // Other tests may log at the same time; only this test's lines count.
            var line = Assert.Single(Log4NetLog.GetAppenderOfType<MemoryAppenderWithEvents>().GetEvents(), e => e.RenderedMessage.Contains(nameof(LogDesktopTests)));
            Assert.Equal(log4net.Core.Level.Warn, line.Level);
            // The message is prefixed with the calling class and method in brackets.
            Assert.Equal("[LogDesktopTests.LineLoggedAfterInitializeReachesTheMemoryAppenderAndTheFile] disk almost full", line.RenderedMessage);
            // The file is opened with ReadWrite sharing because the logger keeps it open for
            // writing.
            using var reader = new StreamReader(new FileStream(VelrinexDeskTopLogPath.GetLogDatei(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            Assert.Contains("disk almost full", reader.ReadToEnd());
        }
    }
}
