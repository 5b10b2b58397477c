/*
 * Hosts a Lua virtual machine for the client. The constructor builds device, utility, database and
 * UI helpers, publishes them as Lua globals, imports default .NET namespaces and types, and runs
 * the init script. Scripts run through Execute, which applies text substitutions and hands back
 * the results in an already completed task. Named Lua functions run through Call, which counts
 * running calls so that disposal can wait until they end. Module-scoped events map names to Lua
 * function names that FireEvent runs through Call, and errors are logged, printed to the UI and
 * shown in dialogs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Common.Logging;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Common.Lua.Database;
using Velrinex.Client.Common.Lua.LuaInterfaces;
using Velrinex.Client.Controls.Dashboard.Interfaces;

namespace Velrinex.Client.Windows.Controls.Lua;

public class LuaEngine : ILuaEngine, IDisposable
{
    /// <summary>
    /// Held for reflection-style use, but nothing shown in this class reads it.
    /// </summary>
    private static readonly Type _luaEngineType = typeof(LuaEngine);
    /// <summary>
    /// Each pair becomes one Lua line import('first', 'second') in ImportDefaultTypes; the first
    /// item is the assembly and the second the namespace made reachable from it, so one assembly
    /// can appear several times.
    /// </summary>
    protected List<(string, string)> DefaultImportNamespaces = new List<(string, string)>()
    {
        new ValueTuple<string, string>("System.Windows", "System.Windows"),
        new ValueTuple<string, string>("System.Windows.Controls", "System.Windows.Controls"),
        new ValueTuple<string, string>("System.Windows.Controls", "System.Windows.Controls.Primitives"),
        new ValueTuple<string, string>("System.Windows.Controls", "System.Windows.Media.Imaging"),
        new ValueTuple<string, string>("System.Windows.Controls", "System.Windows.Media"),
        new ValueTuple<string, string>("System.Windows.Controls", "System.Windows.Media.Animation"),
        new ValueTuple<string, string>("System.Windows.Controls", "System.Windows.Shapes"),
        new ValueTuple<string, string>("System.Linq", "System.Linq"),
        new ValueTuple<string, string>("System.Linq", "System.Linq.Expressions"),
        new ValueTuple<string, string>("System.Linq.Dynamic.Core", "System.Linq.Dynamic.Core"),
        new ValueTuple<string, string>("System.Windows.Controls", "System.Windows.Input"),
        new ValueTuple<string, string>("System.Collections.Generic", "System.Collections.Generic"),
        new ValueTuple<string, string>("Velrinex.Client.Controls.Grid", "Velrinex.Client.Controls.Grid"),
        new ValueTuple<string, string>("System.Collections.Generic", "System.Collections.ObjectModel"),
        new ValueTuple<string, string>("System.Threading.Tasks", "System.Threading.Tasks")
    };
    /// <summary>
    /// Triples of (namespace, type name, alias); ImportDefaultTypes passes them to import_type as
    /// namespace, alias, type name, so Item3 is the second argument and Item2 the third.
    /// </summary>
    protected List<(string, string, string)> defaultImportClasses = new List<(string, string, string)>()
    {
        new ValueTuple<string, string, string>("System.Windows", "MessageBoxResult", "MessageBoxResult"),
        new ValueTuple<string, string, string>("System.Windows", "MessageBoxButtons", "MessageBoxButtons"),
    };
    /// <summary>
    /// Triples of (namespace, type name, member): the type is imported under a unique alias and the
    /// member is copied into a Lua global of the same name, e.g. Yes.
    /// </summary>
    protected List<(string, string, string)> defaultImportStaticvalues = new List<(string, string, string)>()
    {
        new ValueTuple<string, string, string>("System.Windows", "MessageBoxResult", "Yes"),
    };

    public const string EngineVersion = "0.1";
    /// <summary>
    /// Backing field of StaticLua, which is shared by the whole process, unlike the per-engine
    /// _luaVM.
    /// </summary>
    private static ILua _lua;

    #region Other variables

    private readonly LuaUtils _luaUtils;
    private LuaDBProvider DBProvider;
    private string _currentModuleName;
    private readonly ILuaLogger _logger = new LuaLogger();
    /// <summary>
    /// Keys have the form "module:event" and map to the Lua function names that FireEvent calls in
    /// registration order.
    /// </summary>
    public ConcurrentDictionary<string, List<string>> Events;
    /// <summary>
    /// Number of Call invocations in progress; while above zero, closing the desktop or calling
    /// Stop only sets DoDispose, and the disposal runs in Call's finally block.
    /// </summary>
    private int _executeCounter;
    private readonly VelrinexLua _luaVM;
    private bool _keepAlive;
    private readonly string _desktopHeader;
    private readonly IParent _desktop;
    private IParent _luaDesktop;
    private readonly IDevice _device;
    private readonly IUserInterface _userInterface;
    /// <summary>
    /// Hook for subclasses, run by the LuaDesktop setter after the new value is stored.
    /// </summary>
    protected virtual void OnLuaDesktopSet()
    {
    }

    #endregion

    /// <summary>
    /// Runs once per process before first use of the type, so the static table helpers
    /// ConvertToILuaTable and IsLuaTable always have a VM to delegate to.
    /// </summary>
    static LuaEngine()
    {
        if (StaticLua == null)
        {
            StaticLua = new VelrinexLua();
        }
    }

    public static ILua StaticLua
    {
        get { return _lua; }
        set { _lua = value; }
    }


    public VelrinexLua Lua => _luaVM;

    public bool KeepAlive
    {
        get { return _keepAlive; }
        set { _keepAlive = value; }
    }

    public string DesktopHeader => _desktopHeader;
    public IParent Desktop => _desktop;
    public IParent LuaDesktop
    {
        get
        {
            return _luaDesktop;
            
        }
        set
        {
            _luaDesktop = value;
            // Called after the assignment so an override sees the new desktop.
            OnLuaDesktopSet();
        }
    }

    public IDevice Device => _device;
    public IUserInterface UserInterface => _userInterface;
    public LuaUtils Utils => _luaUtils;
    /// <summary>
    /// Read on each access from the process-wide current connector, so the DB provider and Lua
    /// global get whatever connector is current at construction time.
    /// </summary>
    public Common.DataLayer.ServerClasses.IServerConnector Connector => Common.ServerConnector.ServerConnector.CurrentConnector;

    public LuaFactory LuaFactory { get; }

    /// <summary>
    /// The UI handler is created before EngineInitialization because its error path prints through
    /// UserInterface, and the DB provider must exist before it is published to Lua.
    /// </summary>
    protected internal LuaEngine(LuaFactory luaFactory, IParent desktop = null, string desktopHeader = "")
    {
        LuaFactory = luaFactory;

        _luaVM = new();
        _device = LuaFactory.CreateDevice();
        _luaUtils = new LuaUtils(LuaFactory);

        this._desktop = desktop;
        this._desktopHeader = desktopHeader;

        DBProvider = new LuaDBProvider(Connector);
        _userInterface = LuaFactory.CreateUiHandler(this);

        EngineInitialization();

        EventHandler desktopClosedHandler = null;
        // The handler removes itself on first use unless KeepAlive is set, in which case the
        // engine stays alive and the handler stays subscribed for later closings.
        desktopClosedHandler = (_, _) =>
        {
            if (KeepAlive)
            {
                return;
            }

            LuaDesktopClosed -= desktopClosedHandler;

            // A Call is still running: disposing now would pull the VM from under it, so the flag
            // defers disposal to Call's finally block.
            if (_executeCounter > 0)
            {
                DoDispose = true;
                return;
            }

            Dispose();
        };
        LuaDesktopClosed += desktopClosedHandler;
    }

    public static LuaEngine GetInstance(LuaFactory luaFactory, IParent desktop = null, string caption = "")
    {
        return new LuaEngine(luaFactory, desktop, caption);
    }

    /// <summary>
    /// Checks lua code for calls that are no longer supported
    /// </summary>
    /// <param name="luaCode">Code to check</param>
    /// <param name="errorMessage">Error message</param>
    /// <returns>Returns true if the code is correct, false otherwise. The error message is also returned.</returns>
    public static bool CheckLUA(string luaCode, out string errorMessage)
    {
        errorMessage = string.Empty;

        if (string.IsNullOrEmpty(luaCode))
        {
            return true;
        }

        // Matching is case-sensitive; for example "q = Query.New()" fails the check, while
        // "query.new" passes.
        if (luaCode.Contains("Query.New", StringComparison.InvariantCulture)
            || luaCode.Contains("Script0", StringComparison.InvariantCulture))
        {
            errorMessage = Ext.warning + Environment.NewLine + ExcMessage.obsoleteLuaCall;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Runs a named global Lua function with the given arguments and returns its results, or an
    /// empty array when the engine is disposed or the call throws; errors are logged, printed and
    /// shown in a message box, never rethrown.
    /// </summary>
    public object[] Call(string functionName, params object[] args)
    {
        object[] result = null;

        this.Log(string.Format("Lua call started: {0}", functionName), null, "Call");

        try
        {
            if (_isDisposed)
            {
                this.Log("Lua engine is already disposed.", null, "Call");
                return new object[0];
            }

            ILuaFunction function = Lua.GetFunction(functionName);
            // Raised just before the function runs so a desktop close or Stop during the call is
            // deferred rather than disposing the VM mid-call.
            _executeCounter++;
            result = function.Call(args);
        }
        catch (Exception e)
        {
            this.Log(e, "Call");
            result = new object[0];
            var textAndCaption = GetErrorTexts(e);
            UserInterface.Print(textAndCaption);
            ClientMethods.ShowMessageBox(textAndCaption[0], DialogButtons.Ok, textAndCaption[1], MessageBoxImage.None, null, null, null,
                null, null, false);
        }
        finally
        {
            _executeCounter--;
            // Carries out a disposal requested while this call was running, and clears the flag so
            // it runs once.
            if (DoDispose)
            {
                DoDispose = false;
                Dispose();
            }
        }

        this.Log(string.Format("Lua call finished: {0}", functionName), null, "Call");

        return result;
    }

    public event EventHandler LuaDesktopClosed;

    protected void OnLuaDesktopClosed()
    {
        // The sender is the current LuaDesktop, not the engine.
        LuaDesktopClosed?.Invoke(LuaDesktop, EventArgs.Empty);
    }

    /// <summary>
    /// Executes Lua-Code
    /// </summary>
    /// <param name="code">Lua code</param>
    /// <param name="moduleName"></param>
    /// <param name="suppressException"></param>
    /// <returns>Returns the results of the code. If an error occurs, it is displayed in a message box and an empty result is returned.</returns>
    public Task<object[]> Execute(byte[] code, string moduleName = "Main Module", bool suppressException = true)
    {
        try
        {
            code = PrepareCode(code);

            // Stored before running so CreateEvent and FireEvent called from this script build
            // their keys with this module's name.
            _currentModuleName = moduleName;

            return Task.FromResult(Lua.DoString(code, moduleName));
        }
        catch (Exception exception)
        {
            // When NetworkErrorManager bypasses the default error handling, the exception is neither
            // logged nor shown nor rethrown, and an empty result is returned.
            if (!Velrinex.Client.Common.ServerConnector.NetworkErrorManager.Instance.BypassDefaultErrorhandling)
            {
                this.Log(exception, "Execute");
                var textAndCaption = GetErrorTexts(exception);
                UserInterface.Print(textAndCaption);

                // With suppressException false the error is logged and printed but not shown in a
                // dialog, and the caller receives the original exception.
                if (suppressException == false)
                {
                    throw;
                }

                VelrinexDialog.Show(textAndCaption[0], DialogButtons.Ok, null, null, null, null, textAndCaption[1]);
            }
        }

        return Task.FromResult(Array.Empty<object>());
    }

    /// <summary>
    /// Decodes the UTF-8 source, applies two ordinal (case-sensitive, culture-free) text
    /// replacements in fixed order, and encodes the result back to UTF-8 for the VM.
    /// </summary>
    private byte[] PrepareCode(byte[] code)
    {
        string text = Encoding.UTF8.GetString(code);
        text = text.Replace("<replace-from-1>", "<replace-to-1>", StringComparison.Ordinal);
        text = text.Replace("<replace-from-2>", "<replace-to-2>", StringComparison.Ordinal);
        return Encoding.UTF8.GetBytes(text);
    }

    public async Task<object[]> Execute(string code, string moduleName = "Main Module", bool suppressException = true)
    {
        return await Execute(Encoding.UTF8.GetBytes(code), moduleName, suppressException);
    }

    /// <summary>
    /// Loads the library assembly at assemblyPath into this engine with the CLR package's
    /// import(assembly, namespace), as ImportDefaultTypes does for the default namespaces, so that
    /// the types of the namespace name are reachable from Lua. The import runs through Execute with
    /// the library name as its module name, so errors are handled as for any other script.
    /// </summary>
    public Task<object[]> Import(string assemblyPath, string name, bool suppressException = true)
    {
        // The path goes inside a Lua long-bracket string so backslashes are not read as escapes;
        // for example ("lib\X.dll", "X.Ns") yields import([[lib\X.dll]], 'X.Ns') run as module
        // "X.Ns".
        return Execute(string.Concat("import([[", assemblyPath, "]], '", name, "')"), name, suppressException);
    }

    public bool GoBackToParent
    {
        get { return _goBackToParent; }
        set { _goBackToParent = value; }
    }


    public bool IsLuaWithForm => LuaDesktop != null;

    /// <summary>
    /// Sets a lua variable
    /// </summary>
    /// <param name="name">Variablename</param>
    /// <param name="value">Value</param>
    public void SetVariable(string name, object value)
    {
        // Writes a Lua global in this engine's VM only, not in StaticLua.
        Lua[name] = value;
    }

    #region <--- Lua table conversion --->


    public event RoutedEventHandler LuaDesktopChanged;

    public void OnLuaDesktopChanged()
    {
        LuaDesktopChanged?.Invoke(this, new RoutedEventArgs());
    }

    public static ILuaTable ConvertToILuaTable(object luaTable)
    {
        // Uses the shared StaticLua VM, so it works without an engine instance.
        return _lua.ConvertToILuaTable(luaTable);
    }

    public static bool IsLuaTable(object luaTable)
    {
        return _lua.IsLuaTable(luaTable);
    }

    /// <summary>
    /// Returns the wrapper as object so Lua scripts can build Or and And conditions from a table.
    /// </summary>
    public object Or(ILuaTable luaTable)
    {
        return new Or(luaTable);
    }

    public object And(ILuaTable luaTable)
    {
        return new And(luaTable);
    }

    #endregion

    /// <summary>
    /// Builds empty Or and And objects, compares their contents and calls several DBProvider
    /// methods with fixed arguments; any exception is only logged, so engine initialization
    /// continues.
    /// </summary>
    public void NoLinkAway()
    {
        try
        {
            Or o = new Or(null);
            And a = new And(null);
            var orContent = o.Content;
            var andContent = a.Content;

            if (orContent.Equals(andContent))
            {
                DBProvider.SetData("test", "test", "test");
            }

            DBProvider.AddData("test", "test", null);
            DBProvider.Open("Contacts", null, null, null, 1);
            DBProvider.Delete("Contacts", null, null, null);
        }
        catch (Exception exception)
        {
            this.Log(exception, "NoLinkAway");
        }
    }

    /// <summary>
    /// Every built line runs under the module name "Default Imports", so errors in these imports
    /// carry that name; all three loops need LoadCLRPackage to have run first.
    /// </summary>
    private void ImportDefaultTypes()
    {

        foreach ((string, string) s in DefaultImportNamespaces)
        {
            StringBuilder t = new StringBuilder();
            t.Append("import('");
            t.Append(s.Item1);
            t.Append("'");
            t.Append(", '");
            t.Append(s.Item2);
            t.Append("')");
            string CreateLuaTableAs = t.ToString();
            Lua.DoString(CreateLuaTableAs, "Default Imports");
        }

        foreach ((string, string, string) p in defaultImportClasses)
        {
            StringBuilder t = new StringBuilder();
            t.Append("import_type('");
            t.Append(p.Item1);
            t.Append("', '");
            t.Append(p.Item3);
            t.Append("', '");
            t.Append(p.Item2);
            t.Append("')");
            string CreateLuaTableAs = t.ToString();
            Lua.DoString(CreateLuaTableAs, "Default Imports");
        }


        // The alias is the type name plus a fresh GUID with dots and dashes turned into
        // underscores, e.g. MessageBoxResult_1a2b..._..., which is a valid Lua identifier unique
        // to this import.
        foreach ((string, string, string) p in defaultImportStaticvalues)
        {
            StringBuilder n = new StringBuilder();
            n.Append(p.Item2);
            n.Append("_");
            n.Append(Guid.NewGuid());
            string alias = n.ToString()
                .Replace(".", "_", StringComparison.Ordinal)
                .Replace("-", "_", StringComparison.Ordinal);

            StringBuilder t = new StringBuilder();
            t.Append("import_type('");
            t.Append(p.Item1);
            t.Append("', '");
            t.Append(alias);
            t.Append("', '");
            t.Append(p.Item2);
            // The generated chunk has two lines: import_type('System.Windows', alias,
            // 'MessageBoxResult') and then Yes = alias.Yes, making the value a plain global.
            t.Append("')\r\n");
            t.Append(p.Item3);
            t.Append(" = ");
            t.Append(alias);
            t.Append(".");
            t.Append(p.Item3);
            string CreateLuaTableAs = t.ToString();
            Lua.DoString(CreateLuaTableAs, "Default Imports");
        }
    }

    protected void ExecuteLuaInitScript()
    {
        Lua.DoString(Lua_System_Initialization.InitScript, "Init Script");
    }

    /// <summary>
    /// Order matters: the CLR package loads before any import call, and the globals are set before
    /// the init script so it can refer to DB, Device, User_Interface, Logger and this.
    /// </summary>
    protected void EngineInitialization()
    {
        Events = new ConcurrentDictionary<string, List<string>>();

        if (Connector.ToString().Contains("<link-check>"))
        {
            NoLinkAway();
        }

        Lua.LoadCLRPackage();

        Lua["DBProvider"] = this.DBProvider;
        Lua["DB"] = this.DBProvider;
        Lua["Device"] = this.Device;
        Lua["User_Interface"] = this.UserInterface;
        Lua["Connector"] = this.Connector;
        Lua["_utils"] = this._luaUtils;
        Lua["Logger"] = this._logger;
        Lua["this"] = this;

        // A failure here is logged and printed but not rethrown, so the engine is still
        // constructed and usable with whatever parts were set up.
        try
        {
            Lua.DoString("-- base definitions", "Init Script");
            Lua.DoString("-- helper definitions", "Init Script");
            ImportDefaultTypes();
            ExecuteLuaInitScript();
        }
        catch (Exception exception)
        {
            this.Log(exception, "EngineInitialization");
            UserInterface.Print("----------------" + exception?.ToString() + exception.StackTrace);
        }
    }

    /// <summary>
    /// Calls tryFunction with no arguments; if it throws, catchFunction receives the exception
    /// object. Errors from the catch function are logged and printed only, with no dialog, and
    /// neither call changes the running-call counter.
    /// </summary>
    public void TryCatch(string tryFunction, string catchFunction)
    {
        try
        {
            Lua.GetFunction(tryFunction).Call(Array.Empty<object>());
        }
        catch (Exception exception)
        {
            this.Log(exception, "TryCatch");

            try
            {
                Lua.GetFunction(catchFunction).Call(new object[] { exception });
            }
            catch (Exception catchException)
            {
                this.Log(catchException, "TryCatch");
                var textAndCaption = GetErrorTexts(catchException);
                UserInterface.Print(textAndCaption);
            }
        }
    }

    /// <summary>
    /// Element 0 is Ext.arrow; element 1 is both built texts joined by newlines after two leading
    /// blank lines.
    /// </summary>
    private string[] GetErrorTexts(Exception exception)
    {
        string[] texts = BuildErrorTexts(exception);

        return new string[]
        {
            Ext.arrow,
            string.Concat(Environment.NewLine, Environment.NewLine, string.Join(Environment.NewLine, texts))
        };
    }

    /// <summary>
    /// The outer call creates the builders and returns [text, details]; recursive calls for inner
    /// exceptions write into the builder they are given and return one empty string, which callers
    /// ignore.
    /// </summary>
    private string[] BuildErrorTexts(Exception exception, StringBuilder text = null, StringBuilder details = null)
    {
        bool isRoot = false;

        if (text == null)
        {
            text = new StringBuilder();
            isRoot = true;
        }

        // The exception and a newline are passed as the format arguments of ExcMessage.hinweis.
        text.AppendFormat(ExcMessage.hinweis, exception, Environment.NewLine);

        details ??= new StringBuilder();

        // With debug information on, the whole inner-exception chain goes into the main text;
        // otherwise the main text gets only the inner message and the chain goes into details.
        if (Desktop.Connector.ShowDebugInformations)
        {
            details.AppendFormat("{0}Stack trace:{0}{1}", Environment.NewLine, exception.StackTrace);

            if (exception.InnerException != null)
            {
                text.Append("--- Inner exception ---");
                BuildErrorTexts(exception.InnerException, text, null);
                text.Append("--- End of inner exception ---");
            }
        }
        else
        {
            if (exception.InnerException != null)
            {
                text.AppendFormat("Inner exception: {0}{1}", exception.InnerException.Message, Environment.NewLine);
                details.Append("--- Inner exception ---");
                BuildErrorTexts(exception.InnerException, details, null);
                details.Append("--- End of inner exception ---");
            }

            details.AppendFormat("{0}Stack trace:{0}{1}", Environment.NewLine, exception.StackTrace);
        }

        if (!isRoot)
        {
            return new string[] { string.Empty };
        }

        return new string[] { text.ToString(), details.ToString() };
    }

    internal void Print(object str)
    {
        UserInterface.Print(str);
    }


    #region Events

    /// <summary>
    /// For module "Main Module" and name "Saved" the key is "Main Module:Saved"; creating it twice
    /// shows a dialog and keeps the existing registrations.
    /// </summary>
    public void CreateEvent(string eventName)
    {
        string eventFullName = string.Format("{0}:{1}", _currentModuleName, eventName);

        if (!Events.TryAdd(eventFullName, new List<string>()))
        {
            VelrinexDialog.Show(Ext.truck_fire + eventName, DialogButtons.Ok, null, null, null, null, null);
        }
    }

    /// <summary>
    /// Looks up the key under the current module, so events created by another module are not
    /// found; unknown events are ignored, and each registered function runs through Call with param
    /// as its only argument.
    /// </summary>
    public void FireEvent(string eventName, object param)
    {
        var eventFullName = string.Format("{0}:{1}", _currentModuleName, eventName);

        if (!Events.TryGetValue(eventFullName, out var registeredMethods))
        {
            return;
        }

        foreach (var method in registeredMethods)
            Call(method, param);
    }

    /// <summary>
    /// Needs the full "module:event" key; registrations for events not yet created are silently
    /// dropped, and the same method name may be added more than once.
    /// </summary>
    public void RegisterToEvent(string eventFullName, string methodName)
    {
        if (Events.TryGetValue(eventFullName, out var registeredMethods))
        {
            registeredMethods.Add(methodName);
        }
    }

    #endregion

    #region IDisposable

    /// <summary>
    /// Set while a Call is running to ask that Call's finally block to dispose the engine once it
    /// returns.
    /// </summary>
    public bool DoDispose
    {
        get { return _doDispose; }
        set
        {
            _doDispose = value;
        }
    }


    private bool _doDispose;
    private bool _isDisposed = false;
    private bool _goBackToParent;


    /// <summary>
    /// Idempotent: the flag is set before the VM is disposed, so a second call returns at once, and
    /// later Call invocations return an empty array.
    /// </summary>
    public void Dispose()
    {
        if (_isDisposed)
        {
            return;
        }

        _isDisposed = true;

        var lua = this.Lua;

        if (lua == null)
        {
            return;
        }

        lua.Dispose();
    }

    /// <summary>
    /// Fire-and-forget: disposal runs on the thread pool after 60000 ms (60 seconds), and the
    /// returned task is not observed.
    /// </summary>
    public void LuaDispose()
    {
        Task.Run(DisposeDelayedAsync);
    }

    private async Task DisposeDelayedAsync()
    {
        await Task.Delay(60000);
        Dispose();
    }

    #endregion

    /// <summary>
    /// True while a Lua function called through Call is running.
    /// </summary>
    public bool IsRunning => _executeCounter > 0;

    /// <summary>
    /// Ends the script: the engine is disposed, after the running Call returns when one is
    /// running (as when the desktop closes).
    /// </summary>
    public void Stop()
    {
        if (_executeCounter > 0)
        {
            DoDispose = true;
            return;
        }

        Dispose();
    }

    /// <summary>
    /// Whether the script runs for a user's action and may ask the user (dialogs, message boxes).
    /// </summary>
    public bool IsInteractive { get; set; }
}
