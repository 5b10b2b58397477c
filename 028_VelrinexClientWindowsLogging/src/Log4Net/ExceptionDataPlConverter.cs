/*
 * Writes the Data dictionary of a logged exception into log4net pattern layout output, as a header
 * line followed by one "key = value" line per entry.
 */
using log4net.Core;
using log4net.Layout.Pattern;
using System;
using System.IO;

namespace Velrinex.Client.Windows.Logging.Log4Net
{
    /// <summary>
    /// Hilfsklasse um ein Exeption.Data Log zu ermöglichen
    /// </summary>
    public sealed class ExceptionDataPlConverter : PatternLayoutConverter
    {
        protected override void Convert(TextWriter writer, LoggingEvent loggingEvent)
        {
            var ex = loggingEvent.ExceptionObject;
            // This is null when the event has no exception, so such events write nothing.
            var dictionnary = ex?.Data;
            if (dictionnary == null)
                return;

            // The header is only written when there is at least one entry, so an empty Data
            // dictionary produces no output.
            if (dictionnary.Keys.Count > 0)
                writer.Write("Exception.Data:{0}", Environment.NewLine);

            foreach (var key in dictionnary.Keys)
                writer.Write("{0} = {1}{2}", key, dictionnary[key], Environment.NewLine);
        }
    }
}
