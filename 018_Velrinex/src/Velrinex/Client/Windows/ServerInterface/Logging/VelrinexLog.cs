/*
 * Static logging front end that writes each entry to the shared client log and, depending on flags
 * and settings, to the console, a server debug table and a UI callback. The public Debug, Error,
 * Info, Warn and Alert overloads only pick a level and the caller's type and pass everything to
 * the private Log method. Log builds the display text first, writes to the shared log and console,
 * then starts the database write without awaiting it, and finally hands the entry to the UI.
 * Connector, ShowLogOnUi and WriteToConsole are static state shared by all callers, so they must
 * be set before logging for the database and UI paths to work.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Common.Logging;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.ServerInterface.Logging;

public abstract class VelrinexLog
{
    /// <summary>
    /// When this is null, a database write request is replaced by an error entry in the shared log.
    /// </summary>
    private static IServerConnector? _connector;
    public static IServerConnector? Connector
    {
        get => _connector;
        set => _connector = value;
    }

    /// <summary>
    /// The handler receives the caller's plain message, without the tag or application prefixes
    /// that Log adds to the logged text.
    /// </summary>
    public delegate void UiLogHandler(LogLevel level, string message, string? additionalInfo, string? title);

    /// <summary>
    /// When no handler is assigned, a UI request writes an error entry to the shared log instead.
    /// </summary>
    public static UiLogHandler? ShowLogOnUi;
    /// <summary>
    /// Console output is on by default.
    /// </summary>
    private static bool _writeToConsole = true;

    public static bool WriteToConsole
    {
        get => _writeToConsole;
        set => _writeToConsole = value;
    }

    private static readonly string _AdditionalLogFile = @"I:\Log\Velrinex.log";

    private static string AdditionalLogFile => _AdditionalLogFile;

    public static void Debug(Type? type, string message, Exception? exception = null, string? tag = null, string? additionalInfo = null, bool database = false,
        bool ui = false,
        [CallerMemberName] string callerFnName = null)
    {
        Log(LogLevel.Debug, message, tag, exception, database, ui, additionalInfo, null, type, callerFnName);
    }
    public static void Debug(object? instance, string message, Exception? exception = null, string? tag = null, string? additionalInfo = null, bool database = false,
        bool ui = false,
        [CallerMemberName] string callerFnName = null)
    {
        // The caller type is the runtime type of the instance, so a null instance logs with a null
        // type.
        Log(LogLevel.Debug, message, tag, exception, database, ui, additionalInfo, null, instance?.GetType(), callerFnName);
    }

    public static void Error(Type? type, string message, Exception? exception = null, string? tag = null, string? additionalInfo = null, bool database = false,
        bool ui = false,
        [CallerMemberName] string callerFnName = null)
    {
        Log(LogLevel.Error, message, tag, exception, database, ui, additionalInfo, null, type, callerFnName);
    }
    public static void Error(object? instance, string message, Exception? exception = null, string? tag = null, string? additionalInfo = null, bool database = false,
        bool ui = false,
        [CallerMemberName] string callerFnName = null)
    {
        Log(LogLevel.Error, message, tag, exception, database, ui, additionalInfo, null, instance?.GetType(), callerFnName);
    }

    public static void Info(Type? type, string message, Exception? exception = null, string? tag = null, string? additionalInfo = null, bool database = false,
        bool ui = false,
        [CallerMemberName] string callerFnName = null)
    {
        Log(LogLevel.Info, message, tag, exception, database, ui, additionalInfo, null, type, callerFnName);
    }
    public static void Info(object? instance, string message, Exception? exception = null, string? tag = null, string? additionalInfo = null, bool database = false,
        bool ui = false,
        [CallerMemberName] string callerFnName = null)
    {
        Log(LogLevel.Info, message, tag, exception, database, ui, additionalInfo, null, instance?.GetType(), callerFnName);
    }

    public static void Warn(Type? type, string message, Exception? exception = null, string? tag = null, bool database = false,
        bool ui = false,
        [CallerMemberName] string callerFnName = null)
    {
        // Warn has no additionalInfo parameter; the exception's stack trace takes its place, so a
        // thrown exception's trace is appended to the logged text.
        Log(LogLevel.Warn, message, tag, exception, database, ui, exception?.StackTrace, null, type, callerFnName);
    }

    public static void Warn(object? instance, string message, Exception? exception = null, string? tag = null, bool database = false,
        bool ui = false,
        [CallerMemberName] string callerFnName = null)
    {
        Log(LogLevel.Warn, message, tag, exception, database, ui, exception?.StackTrace, null, instance?.GetType(),
            callerFnName);
    }

    public static void Alert(Type? type, LogLevel level, string message, Exception? exception = null, string? tag = null, string? additionalInfo = null, string? title = null, bool database = false,
        [CallerMemberName] string callerFnName = null)
    {
        // Alert always asks for UI display, at whatever level the caller passes.
        Log(level, message, tag, exception, database, true, additionalInfo, title, type, callerFnName);
    }

    public static void Alert(object? instance, LogLevel level, string message, Exception? exception = null, string? tag = null, string? additionalInfo = null, string? title = null, bool database = false,
        [CallerMemberName] string callerFnName = null)
    {
        Log(level, message, tag, exception, database, true, additionalInfo, title, instance?.GetType(), callerFnName);
    }

    public static void Alert(string message, string title, string? tag = null)
    {
        // Passing null for callerFnName explicitly overrides CallerMemberName, so this overload
        // logs with no caller name and no type.
        Log(LogLevel.Info, message, tag, exception: null, database: false, ui: true, additionalInfo: String.Empty, title: title, type: null, callerFnName: null);
    }

    #region implementation

    /// <summary>
    /// Logs entries to all configured places. Instance and Type may be null.
    /// </summary>
    /// <param name="level"></param>
    /// <param name="message"></param>
    /// <param name="exception"></param>
    /// <param name="tag">Option call location tag</param>
    /// <param name="database"></param>
    /// <param name="ui"></param>
    /// <param name="additionalInfo"></param>
    /// <param name="title"></param>
    /// <param name="type"></param>
    /// <param name="callerFnName"></param>
    private static void Log(LogLevel level, string message, string? tag, Exception? exception, bool database, bool ui, string? additionalInfo,
        string? title, Type? type,
        [CallerMemberName] string callerFnName = null)
    {
        #region Default Logging

        // Text is built inside out: message plus additionalInfo, then the tag prefix, then the
        // application prefix. For example, message "Saved", additionalInfo "id=4" and tag "Sync"
        // give the tag prefix, "Sync", the tag suffix, then "Saved", a newline and "id=4".
        string text;
        if (additionalInfo != string.Empty && additionalInfo != null)
        {
            text = message + Environment.NewLine + additionalInfo;
        }
        else
        {
            text = message ?? "";
        }

        if (tag != null && tag != string.Empty)
        {
            text = "<tag prefix>" + tag + "<tag suffix>" + text;
        }

        // The application prefix is added only when the application name differs from the default
        // one.
        if (ServerInterface.ApplicationName != ServerInterface.DefaultApplicationName)
        {
            text = "<application prefix>" + ServerInterface.ApplicationName + "<application suffix>" + text;
        }

        // This runs after text is built, so exception details filled in here reach only the
        // database and the UI handler, not the shared log or console text.
        if (string.IsNullOrEmpty(additionalInfo) && exception != null)
        {
            additionalInfo = exception.Message + Environment.NewLine + exception.StackTrace;
        }

        // A level outside these six cases is not written to the shared log.
        switch (level)
        {
            case LogLevel.Trace:
                Velrinex.Client.Common.Logging.Log.Trace(type, text, exception, callerFnName);
                break;
            case LogLevel.Debug:
                Velrinex.Client.Common.Logging.Log.Debug(type, text, exception, callerFnName);
                break;
            case LogLevel.Info:
                Velrinex.Client.Common.Logging.Log.Info(type, text, exception, callerFnName);
                break;
            case LogLevel.Warn:
                Velrinex.Client.Common.Logging.Log.Warn(type, text, exception, callerFnName);
                break;
            case LogLevel.Error:
                Velrinex.Client.Common.Logging.Log.Error(type, text, exception, callerFnName);
                break;
            case LogLevel.Fatal:
                Velrinex.Client.Common.Logging.Log.Fatal(type, text, exception, callerFnName);
                break;
        }

        if (WriteToConsole)
        {
            var levelText = string.Empty;
            switch (level)
            {
                case LogLevel.Trace:
                    levelText = "<trace label>";
                    break;
                case LogLevel.Debug:
                    levelText = "<debug label>";
                    break;
                case LogLevel.Info:
                    levelText = "<info label>";
                    break;
                case LogLevel.Warn:
                    levelText = "<warn label>";
                    break;
                case LogLevel.Error:
                    levelText = "<error label>";
                    break;
                case LogLevel.Fatal:
                    levelText = "<fatal label>";
                    break;
            }

            // When the level has no label, the separator before it is left out as well.
            Console.WriteLine($"{DateTime.Now:<date format>}{(string.IsNullOrEmpty(levelText) ? string.Empty : "<separator>")}{levelText}<separator>{text}");

            if (exception != null)
            {
                Console.WriteLine(exception.ToString());
                if (exception.StackTrace != null)
                {
                    Console.WriteLine(exception.StackTrace.ToString());
                }
            }
        }

        #endregion

        #region Database

        // The local function captures the caller's plain message and the final additionalInfo, not
        // the prefixed text.
        async Task WriteToServerAsync()
        {
            await SendLog(Connector!, ServerInterface.ApplicationName, message, level, additionalInfo);
        }

        if (database)
        {
            if (Connector != null)
            {
                // The task is not awaited, so Log returns before the record is inserted and a
                // failure inside SendLog is not reported here.
                Task.Run(WriteToServerAsync).ConfigureAwait(false);
            }
            else
            {
                // This error goes only to the shared log, not to the console.
                Velrinex.Client.Common.Logging.Log.Error(type, "<no server connection>", null, callerFnName);
            }
        }

        #endregion

        #region Display info if UI control is available

        if (!ui)
        {
            return;
        }

        // Without a title, the application name is shown.
        if (title == null)
        {
            title = ServerInterface.ApplicationName;
        }

        if (ShowLogOnUi != null)
        {
            ShowLogOnUi.Invoke(level, message, additionalInfo, title);
            // Returning here skips the missing-handler error below.
            return;
        }

        Velrinex.Client.Common.Logging.Log.Error(type, "<no ui handler>", null, callerFnName);

        #endregion
    }

    /// <summary>
    /// Inserts one row into the debug log table through the connector. It first checks that the
    /// table has a required field and returns without writing if it does not. Optional columns are
    /// filled only when the table has them.
    /// </summary>
    private static async Task SendLog(IServerConnector connector, string applicationName, string message, LogLevel debugLevel, string? additionalInfo)
    {
        var tableName = "<debug log table>";
        if (!await connector.ExistsFieldInDatabaseObject(tableName, "<required field>"))
        {
            return;
        }

        var fields = new cFields();
        fields.ItemAdd(cDebugLog_Velrinex_Fields.Schanwendungsname).Value = applicationName;
        fields.ItemAdd(cDebugLog_Velrinex_Fields.Schmeldung).Value = message;
        if (await connector.ExistsFieldInDatabaseObject(tableName, cDebugLog_Velrinex_Fields.Schzusatzinfos))
        {
            fields.ItemAdd(cDebugLog_Velrinex_Fields.Schzusatzinfos).Value = additionalInfo;
        }

        var clientInfo = connector.GetActiveClientData();
        var userInfo = connector.GetActiveUserData();
        fields.ItemAdd(cDebugLog_Velrinex_Fields.Enclient).Value = clientInfo?.GUID;
        // The level is stored by its enum name, for example "Warn".
        fields.ItemAdd(cDebugLog_Velrinex_Fields.Enwarnlevel).Value = debugLevel.ToString();
        // This date is local time; the UTC copy goes in a separate optional field.
        fields.ItemAdd(cDebugLog_Velrinex_Fields.Datum).Value = DateTime.Now;
        if (await connector.ExistsFieldInDatabaseObject(tableName, "<utc date field>"))
        {
            fields.ItemAdd("<utc date field>").Value = DateTime.Now.ToUniversalTime();
        }

        // The user column's defined length limits the stored name; see Truncate.
        var maxUserLength = (await connector.GetObjectFields(tableName, false)).Item(cDebugLog_Velrinex_Fields.Enuser).Length;
        // The name falls back in order: the user's first and last name joined and trimmed, then
        // domain and account name, then a fixed placeholder. NullIfEmpty turns an empty result
        // into null so the next choice is taken.
        var userName = NullIfEmpty((userInfo?.FirstName + "<separator>" + userInfo?.LastName).Trim())
                       ?? NullIfEmpty(Environment.UserDomainName + "<domain separator>" + Environment.UserName)
                       ?? "<unknown user>";
        fields.ItemAdd(cDebugLog_Velrinex_Fields.Enuser).Value = Truncate(userName, maxUserLength);

        await connector.InsertRecord(tableName, fields);
    }

    private static string? NullIfEmpty(string? value)
    {
        // Both null and "" count as empty.
        return string.IsNullOrEmpty(value) ? null : value;
    }

    private static string Truncate(string value, int maxLength)
    {
        // A non-positive limit leaves the value unchanged; with a limit of 10, "ABCDEFGHIJKL"
        // becomes "ABCDEFGHIJ".
        return maxLength > 0 && value.Length > maxLength ? value.Substring(0, maxLength) : value;
    }
    #endregion
}
