using System;
using System.Linq;
using Common.Logging;
using Common.Logging.Simple;
using Velrinex.Client.Common.Logging;
using Xunit;

namespace Velrinex.Tests.Base
{
    /// <summary>
    /// LogManager.Adapter is one static for the whole process, so tests that replace it must not
    /// run at the same time.
    /// </summary>
    [Collection("Common.Logging adapter")]
    public class LoggingTests
    {
        [Fact]
        public void ErrorWritesTaggedLineAndHandsBackTheException()
        {
            var adapter = new CapturingLoggerFactoryAdapter();
            LogManager.Adapter = adapter;
            var ex = new InvalidOperationException("broken");

            var returned = Log.Error(this, ex, "while saving", LogSender.TTLog);

            Assert.Same(ex, returned);
            // Only lines from this class count, since other code may log to the adapter meanwhile.
            // Single also proves the line is written once.
            var line = adapter.LoggerEvents.Single(e => e.Source.Name == typeof(LoggingTests).FullName);
            Assert.Equal(LogLevel.Error, line.Level);
            Assert.Same(ex, line.Exception);
            // The prefix is the short class name and calling method, then the sender, all in
            // square brackets.
            Assert.Equal("[LoggingTests.ErrorWritesTaggedLineAndHandsBackTheException|TTLog] while saving", line.RenderedMessage);
        }

        [Fact]
        public void ForDataExceptionCarriesTheValuesIntoTheLogLine()
        {
            // Each property of the anonymous object becomes a Data entry under its name.
            var data = new ForDataException(new { enumtype = "Color", name = "Red" });

            Assert.Equal("Color", data.Data["enumtype"]);
            Assert.Equal("Red", data.Data["name"]);
        }
    }
}
