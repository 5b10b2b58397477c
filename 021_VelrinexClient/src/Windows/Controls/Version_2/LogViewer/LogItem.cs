using System;

namespace Velrinex.Client.Windows.Controls.Version_2.LogViewer
{
    public class LogItem
    {
        public int Id { get; set; }
        public string ThreadId { get; set; }
        public DateTime TimeStamp { get; set; }
        public string Level { get; set; }
        public string Message { get; set; }
        public string Tags { get; set; }
        /// <summary>
        /// The name of the logger that wrote the entry.
        /// </summary>
        public string File { get; set; }
        /// <summary>
        /// The first line of the exception text.
        /// </summary>
        public string Error { get; set; }
        /// <summary>
        /// Holds the raw detail lines that follow a header, newline-terminated.
        /// </summary>
        public string StackTrace { get; set; }
        /// <summary>
        /// True only when detail text contains something other than whitespace.
        /// </summary>
        public bool HasDetails => !String.IsNullOrWhiteSpace(StackTrace);
    }
}
