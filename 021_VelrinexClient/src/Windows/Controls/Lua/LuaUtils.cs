/*
 * Gives Lua scripts a set of Windows-side helpers: null checks, date parsing, timers,
 * conditional-formatting builders, library import, JSON round-tripping of Lua tables, printer
 * queries, logging and localized text. Formatting conditions and styles are built by the
 * LuaFactory passed to the constructor, which also supplies the server connector that Import reads
 * its library list from. Timers made through CreateTimer are kept in a shared list, so
 * StopAllTimers can later disable every one of them. Date strings go from ConvertStringToDate
 * either to a fixed keyword table or to TryParse, which pads bare digit runs into delimited dates
 * through CheckDoubleDelimiter.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Timers;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.Common;
using Velrinex.Client.Common.Lua.ConditionalFormatting;
using Velrinex.Client.Common.Lua.LuaInterfaces;
using Velrinex.Client.Common.Lua.Utilities;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Windows.Helpers;
using Newtonsoft.Json;
using NLua;
using IStyle = Velrinex.Client.Common.Lua.ConditionalFormatting.IStyle;

namespace Velrinex.Client.Windows.Controls.Lua
{
    public class LuaUtils : IUtils
    {
        private static readonly Type _log = typeof(LuaUtils);

        /// <summary>
        /// Holds every timer created by CreateTimer so StopAllTimers can disable them; entries are
        /// never removed.
        /// </summary>
        private readonly List<Timer> _timers;
        public int LuaInterfaceVersion => 4;
        public LuaFactory LuaFactory => LuaFactoryPriv;

        private readonly LuaFactory LuaFactoryPriv;

        public LuaUtils(LuaFactory luaFactory)
        {
            _timers = new List<Timer>();
            LuaFactoryPriv = luaFactory;
        }

        /// <summary>
        /// True for null, DBNull and the empty string; a whitespace-only string and any non-string
        /// value such as 0 return false.
        /// </summary>
        public bool IsNullOrEmpty(object variable)
        {
            if (variable == null)
                return true;

            if (variable == DBNull.Value)
                return true;

            if (variable.Equals(DBNull.Value))
                return true;

            if (variable is string)
            {
                string conv = variable.ToString();

                return string.IsNullOrEmpty(conv);
            }
            return false;
        }

        /// <summary>
        /// Used to add a basic condition to apply a style to cells
        /// </summary>
        /// <param name="fieldName">Fieldname that is looked for in the datarow</param>
        /// <param name="operatorParam"><see cref="FormatConditionOperator"/></param>
        /// <param name="value"> Value to apply </param>
        /// <param name="style"> <see cref="IStyle"/> instance built with Style() </param>
        public ISimpleCondition Condition(string fieldName, FormatConditionOperator operatorParam, string value, IStyle style) =>
            LuaFactory.CreateSimpleCondition(fieldName, operatorParam, value, style);


        /// <summary>
        /// Used to add a basic condition with an expression that must return true to apply the style
        /// </summary>
        /// <param name="expression">Expression that is used for evaluating where and when to apply the style</param>
        /// <param name="style"><see cref="IStyle"/> instance built with Style()</param>
        public IConditionWithExpression Condition(string expression, IStyle style) =>
            LuaFactory.CreateConditionWithExpression(expression, style);
        
        
        /// <summary>
        /// Used to construct a condition that contains other conditions
        /// </summary>
        /// <param name="conjunction"><see cref="FormatConditionConjunction"/></param>
        /// <param name="style"><see cref="IStyle"/> instance built with Style()</param>
        /// <param name="conditions">Array of child-conditions that must evaluate to true in order to apply the style</param>
        public IEmbeddedCondition Condition(FormatConditionConjunction conjunction, IStyle style, IEnumerable<IConditionBase> conditions = null) =>
            LuaFactory.CreateEmbeddedCondition(conjunction, style, conditions);

        public DateTime ConvertStringToDate(string inputDate)
        {
            DateTime result = DateTime.MinValue;

            // An empty string yields DateTime.MinValue, which is also the result for every input
            // that cannot be read as a date.
            if (inputDate == string.Empty)
                return result;

            // Any letter sends the input down the keyword path, where only exact, case-sensitive
            // matches after trimming count; "today" or "next week" fall through and return
            // MinValue.
            if (Regex.Match(inputDate.Trim(), "[A-Za-z]").Success)
            {
                string dt = inputDate.Trim();

                if (dt == "TODAY")
                    result = DateTime.Today;
                else if (dt == "YESTERDAY")
                    result = DateTime.Today.AddDays(-1);
                else if (dt == "TOMORROW")
                    result = DateTime.Today.AddDays(1);
                else if (dt == "DAYAFTERTOMORROW")
                    result = DateTime.Today.AddDays(2);
                else if (dt == "NOW")
                    result = DateTime.Now;
                else if (dt == "DAYBEFOREYESTERDAY")
                    result = DateTime.Today.AddDays(-2);

                return result;
            }

            // Digit and punctuation input is always handled with '.' as the delimiter, so a time
            // such as "12:30" is rejected by the first checks in TryParse.
            return TryParse(inputDate, '.');
        }

        private DateTime TryParse(string input, char delimiter)
        {
            // Input carrying the other delimiter is refused outright, so a time is never read as a
            // date and a date is never read as a time.
            if (input.Contains('.') && delimiter == ':')
                return DateTime.MinValue;

            if (input.Contains(':') && delimiter == '.')
                return DateTime.MinValue;

            if (DateTime.TryParse(input, out DateTime parsed))
                return parsed;

            // Only pure digit runs get the padding treatment below; anything else that
            // DateTime.TryParse could not read returns MinValue.
            if (!Regex.IsMatch(input, "^[0-9]+$"))
                return DateTime.MinValue;

            // Extra digits are cut so the padded result has at most three parts, e.g. "2403202512"
            // with '.' becomes "24032025".
            if (delimiter.Equals(':') && input.Length > 6)
                input = input.Substring(0, 6);

            if (delimiter.Equals('.') && input.Length > 8)
                input = input.Substring(0, 8);

            // The padded string goes to DateTime.Parse using the current culture, and any failure
            // is turned into MinValue instead of being thrown.
            input = CheckDoubleDelimiter(input, delimiter);

            try
            {
                return DateTime.Parse(input);
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }

        public Timer CreateTimer(ILuaEngine luaEngine, string callbackFunctionName, int timeIntervalMillis)
        {
            // Returns null instead of throwing when the engine is not the concrete LuaEngine,
            // because the callback needs its Call method.
            if (!(luaEngine is LuaEngine engine))
                return null;

            // The timer starts disabled; the script must enable or start it, and by default it
            // keeps firing every interval until stopped.
            var timer = new Timer(timeIntervalMillis);

            // Elapsed is raised on a thread-pool thread, so the Lua function is invoked through
            // UIThread, with the timer itself passed as the argument.
            timer.Elapsed += (sender, args) => UIThread.Invoke(
                () => engine.Call(callbackFunctionName, sender), false);

            _timers.Add(timer);

            return timer;
        }

        /// <summary>
        /// Inserts the delimiter by counting digits from the right: "5" becomes "5." plus the
        /// current month (or "5:00" for ':'), "2403" becomes "24.03", "240325" becomes "24.03.25"
        /// and "24032025" becomes "24.03.2025"; odd lengths give a one-digit first part, e.g.
        /// "2032025" becomes "2.03.2025".
        /// </summary>
        private string CheckDoubleDelimiter(string input, char delimiter)
        {
            switch (input.Length)
            {
                case 1:
                case 2:
                    input = input + delimiter + (delimiter.Equals(':') ? "00" : DateTime.Now.Month.ToString());
                    break;
                case 3:
                case 4:
                    input = input[..^2] + delimiter + input[^2..];
                    break;
                case 5:
                case 6:
                    input = input[..^4] + delimiter + input.Substring(input.Length - 4, 2) + delimiter + input[^2..];
                    break;
                case 7:
                case 8:
                    input = input[..^6] + delimiter + input.Substring(input.Length - 6, 2) + delimiter + input[^4..];
                    break;
            }

            return input;
        }

        /// <summary>
        /// Only disables the timers; they stay in the list and can be enabled again.
        /// </summary>
        public void StopAllTimers()
        {
            foreach (var timer in _timers)
                timer.Enabled = false;
        }

        public DesktopListData ListData()
        {
            return new DesktopListData();
        }

        public string Format(string formatString, params Object[] value)
        {
            return String.Format(formatString, value);
        }

        public IStyle Style(bool applyToRow, string fieldName,
            Common.Lua.UserInterface.LuaColor foreground = default,
            Common.Lua.UserInterface.LuaColor background = default,
            object arg0 = null)
        {
            return LuaFactory.CreateStyle(applyToRow, fieldName, foreground, background);
        }

        public IStyle Style(bool applyToRow, string fieldName,
            Common.Lua.UserInterface.LuaColor foreground = default,
            Common.Lua.UserInterface.LuaColor background = default) =>
            LuaFactory.CreateStyle(applyToRow, fieldName, foreground, background);

        public async Task Import(ILuaEngine engine, string name, int version, LuaLibType type = LuaLibType.Release)
        {
            if (!(engine is LuaEngine luaEngine))
                return;

            var connector = LuaFactory.GetConnector();

            // Import returns quietly, loading nothing, when the engine is not a LuaEngine, the
            // cache has no library group, or the group lacks the requested entry.
            if (!Common.ServerConnector.Cache.ServerDataCacheManager.GetCacheManager(connector).ContainsKey($"{ServerClasses.SysLuaLibrary}"))
                return;

            var libraries = Common.ServerConnector.Cache.ServerDataCacheManager.GetCacheManager(connector).GetDictionaryGroup<string, LuaLibAssembly>($"{ServerClasses.SysLuaLibrary}");

            // Libraries are keyed by name and version, so Import(engine, "Charts", 3) looks up
            // "Charts:3".
            var key = $"{name}:{version}";
            
            if (!libraries.ContainsKey(key))
                return;

            var libInfo = libraries[key];

            string assemblyName;

            // Alpha and Beta pick their own assembly names; Release and any other value use the
            // main AssemblyName.
            if (type == LuaLibType.Alpha)
                assemblyName = libInfo.AlphaAssemblyName;
            else if (type == LuaLibType.Beta)
                assemblyName = libInfo.BetaAssemblyName;
            else
                assemblyName = libInfo.AssemblyName;

            // The assembly file is resolved against the application's base directory, not the
            // current working directory.
            var toLoad = Path.Combine(AppContext.BaseDirectory, assemblyName);

            var task = luaEngine.Import(toLoad, name, true);

            await task;
        }

        public string Serialize(object @object)
        {
            ILuaTable luaTable = null;
            IEnumerable converted = null;

            // Only Lua tables are rewritten into .NET dictionaries and lists first; every other
            // value is handed to Json.NET as is.
            if (@object is LuaTable)
            {
                luaTable = LuaEngine.ConvertToILuaTable(@object);
                converted = ConvertLuaTable(luaTable);
            }

            return JsonConvert.SerializeObject(converted ?? @object);
        }

        public object Deserialize(string serializedObject)
        {
            var result = new Dictionary<object, object>();

            // The JSON must be an object at the top level; its arrays become dictionaries with
            // 0-based long keys and nested objects become string-keyed dictionaries, so
            // "{"a":["x","y"]}" yields a → {0:"x", 1:"y"}.
            foreach (var kvp in JsonConvert.DeserializeObject<ExpandoObject>(serializedObject))
            {
                // Strings are not caught here, since a string is an IEnumerable of char rather
                // than of object, so they stay plain values.
                if (kvp.Value is IEnumerable<object> asEnumerable)
                {
                    result.Add(kvp.Key, ConvertEnumerable(asEnumerable));
                }
                else if (kvp.Value is ExpandoObject expando)
                {
                    result.Add(kvp.Key, ConvertExpando(expando));
                }
                else
                {
                    result.Add(kvp.Key, kvp.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Recurses into nested tables so the whole tree is converted before serializing.
        /// </summary>
        private IEnumerable ConvertLuaTable(ILuaTable table)
        {
            var newResult = new Dictionary<object, object>();

            foreach (var key in table.Keys)
            {
                ILuaTable nested = null;

                if (table[key] is LuaTable)
                    nested = LuaEngine.ConvertToILuaTable(table[key]);

                newResult.Add(key, nested != null ? ConvertLuaTable(nested) : table[key]);
            }

            // A table whose keys are all numbers becomes a JSON array of its values, e.g.
            // {10,20,30} gives [10,20,30]; an empty table also passes this test and becomes [],
            // while any string key keeps it an object.
            if (newResult.Keys.All(k => k is long))
            {
                return newResult.Values.ToList();
            }
            else
            {
                return newResult;
            }
        }

        /// <summary>
        /// Keys are assigned from 0 in enumeration order, mirroring the array positions in the
        /// JSON.
        /// </summary>
        private Dictionary<long, object> ConvertEnumerable(IEnumerable items)
        {
            var result = new Dictionary<long, object>();
            long i = 0;

            foreach (var item in items)
            {
                if (item is IEnumerable<object>)
                {
                    result.Add(i++, ConvertEnumerable((IEnumerable) item));
                }
                else if (item is ExpandoObject expando)
                {
                    result.Add(i++, ConvertExpando(expando));
                }
                else
                {
                    result.Add(i++, item);
                }
            }

            return result;
        }

        private Dictionary<string, object> ConvertExpando(ExpandoObject expandoObject)
        {
            var result = new Dictionary<string, object>();

            foreach (var kvp in expandoObject)
            {
                if (kvp.Value is IEnumerable<object>)
                {
                    result.Add(kvp.Key, ConvertEnumerable((IEnumerable) kvp.Value));
                }
                else if (kvp.Value is ExpandoObject expando)
                {
                    result.Add(kvp.Key, ConvertExpando(expando));
                }
                else
                {
                    result.Add(kvp.Key, kvp.Value);
                }
            }

            return result;
        }

        public string[] GetAvailablePrinters()
        {
            // Asks WMI for the installed printers and returns their names.
            return new ManagementObjectSearcher("SELECT * FROM Win32_Printer")
                .Get().Cast<ManagementObject>()
                .Select(mo => mo["Name"] as string)
                .ToArray();
        }

        public string[] GetAvailablePrinterSlots(string printerName)
        {
            var printerSettings = new System.Drawing.Printing.PrinterSettings();

            // The name must match an installed printer exactly; otherwise null is returned before
            // any paper sources are read.
            var printerExists = GetAvailablePrinters().SingleOrDefault(p => p == printerName);

            if (string.IsNullOrEmpty(printerExists))
                return null;

            printerSettings.PrinterName = printerExists;

            return printerSettings.PaperSources.Cast<System.Drawing.Printing.PaperSource>().Select(ps => ps.SourceName).ToArray();
        }

        public string[] GetAvailablePaperSources(string printerName)
        {
            return GetAvailablePrinterSlots(printerName);
        }

        public string GetDefaultPrinter()
        {
            // A fresh PrinterSettings points at the system default printer, so its name is the
            // default printer's name.
            System.Drawing.Printing.PrinterSettings settings = new System.Drawing.Printing.PrinterSettings();

            return settings.PrinterName;
        }

        public string GetDefaultPrinterSource()
        {
            // Reads the default paper source of the default printer through its page settings.
            System.Drawing.Printing.PaperSource paperSource = new System.Drawing.Printing.PageSettings(new System.Drawing.Printing.PrinterSettings()).PaperSource;

            return paperSource.SourceName;
        }

        public void WriteToLog(string message)
        {
            // Only logs the message at info level, wrapped in the text "Called WriteToLog(...)".
            _log.Info(string.Format("Called WriteToLog({0})", message));
        }

        public List<string> CreateStringList()
        {
            return new List<string>();
        }

        /// <summary>
        /// The flag tells whether the server's texts hold the key; when it comes back false the key
        /// itself is returned as the text.
        /// </summary>
        public string GetLocalizedText(string key)
        {
            bool alwaysReturn = true;

            string result = Velrinex.Client.Common.App.App.Instance.GetServerLocalizedText(key, out alwaysReturn);

            if (alwaysReturn)
                return result;
            else
                return key;
        }

        public void AppendToFile(string relativePath, string text, bool append = true)
        {
            throw new NotSupportedException();
        }

        public string GetDeviceName()
        {
            return Environment.MachineName;
        }
    }
}
