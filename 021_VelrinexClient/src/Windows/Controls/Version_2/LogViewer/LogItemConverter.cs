/*
 * Turns log text, from a file or a string, into LogItem records, and formats one record back into
 * a line. The input is first read into an array of lines. Each line either matches the header
 * pattern and starts a new item, or is collected as continuation text. That continuation text
 * becomes the previous item's StackTrace. Ids come from parse order, starting at 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Velrinex.Client.Windows.Controls.Version_2.LogViewer
{
    public class LogItemConverter
    {
        /// <summary>
        /// The groups are: digits before "| ", two space-free tokens (timestamp, level), bracketed
        /// thread text, and everything after the colon. The leading number is matched but not used.
        /// </summary>
        private static Regex LogItemInfoRegex = new Regex(@"(\d+)\| ([^ ]*) ([^ ]*) \[([^\]]*)\]:(.*)");

        public static LogItem[] ParseFromFile(string logPath)
        {
            // FileShare.ReadWrite lets a file that another process is still writing be opened;
            // ReadAllLines disposes the stream.
            return ParseFromStrings(ReadAllLines(new FileStream(logPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)));
        }

        public static LogItem[] ParseFromString(string str)
        {
            return ParseFromStrings(ReadAllLines(new MemoryStream(Encoding.UTF8.GetBytes(str))));
        }

        public static string LogItemToString(LogItem logItem)
        {
            string tags = String.IsNullOrWhiteSpace(logItem.Tags) ? string.Empty : $" (tags: {logItem.Tags})";
            // Tags, when present, sit between the colon and the message.
            return $"{logItem.Id}| {logItem.TimeStamp:yyyy-MM-dd HH:mm:ss} {logItem.Level} [{logItem.ThreadId}]:{tags}{logItem.Message}";
        }

        private static string[] ReadAllLines(Stream stream)
        {
            var lines = new List<string>();
            var reader = new StreamReader(stream);

            try
            {
                // ReadLine runs before the EndOfStream check, so an empty stream yields one null
                // line, which is skipped.
                while (true)
                {
                    string line = reader.ReadLine();
                    if (line != null)
                        lines.Add(line);

                    if (reader.EndOfStream)
                        break;
                }
            }
            finally
            {
                if (reader != null)
                    reader.Dispose();
            }

            return lines.ToArray();
        }

        private static LogItem[] ParseFromStrings(string[] lines)
        {
            var items = new List<LogItem>();

            StringBuilder currentMessage = null;
            for (int i = 0; i < lines.Length; i++)
            {
                LogItem newItem;
                if (TryParseLogItemInfo(lines[i], items.Count, out newItem))
                {
                    // Continuation text gathered before the first header is dropped here, because
                    // no item exists yet to hold it.
                    if (currentMessage != null && items.Any())
                        items.Last().StackTrace = currentMessage.ToString();

                    items.Add(newItem);
                    currentMessage = null;
                }
                else
                {
                    if (currentMessage == null)
                        currentMessage = new StringBuilder();
                    currentMessage.AppendLine(lines[i]);
                }
            }

            // Text after the last header goes to that item; if no line matched at all, the whole
            // text becomes one item with Id 1.
            if (currentMessage != null)
            {
                if (items.Any())
                    items.Last().StackTrace = currentMessage.ToString();
                else
                    items.Add(new LogItem() {
                        Id = 1,
                        Level = string.Empty,
                        ThreadId = null,
                        Message = currentMessage.ToString()
                    });
            }

            return items.ToArray();
        }

        private static bool TryParseLogItemInfo(string line, int logItemIndex, out LogItem logItem)
        {
            var info = LogItemInfoRegex.Match(line);
            if (!info.Success)
            {
                logItem = null;
                return false;
            }

            // An unparsable timestamp becomes default(DateTime); the third item parsed gets Id 3.
            logItem = new LogItem() {
                Id = logItemIndex + 1,
                TimeStamp = DateTime.TryParse(info.Groups[2].Value, out var timeStamp) ? timeStamp : default(DateTime),
                Level = info.Groups[3].Value,
                ThreadId = info.Groups[4].Success ? info.Groups[4].Value.Trim(new char[] { '[', ']' }) : null,
                Message = info.Groups[5].Value
            };
            return true;
        }
    }
}
