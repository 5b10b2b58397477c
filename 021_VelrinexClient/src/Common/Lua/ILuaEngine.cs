using System;
using System.Threading.Tasks;
using Velrinex.Client.Controls.Dashboard.Interfaces;

namespace Velrinex.Client.Common.Lua;

/// <summary>
/// Disposable because an engine holds script state and may own a desktop that raises
/// LuaDesktopClosed.
/// </summary>
public interface ILuaEngine : IDisposable {
    bool GoBackToParent { get; set; }

    bool IsLuaWithForm { get; }

    /// <summary>
    /// Settable so the owner can control whether disposal actually runs.
    /// </summary>
    bool DoDispose { get; set; }

    IParent LuaDesktop { get; }

    event EventHandler LuaDesktopClosed;

    /// <summary>
    /// Exceptions are suppressed by default; pass suppressException false to let script errors
    /// reach the caller.
    /// </summary>
    Task<object[]> Execute(string actionSrtipt, string moduleName = "Main Module", bool suppressException = true);

    /// <summary>
    /// Byte overload runs a script held as raw bytes with the same defaults as the string overload.
    /// </summary>
    Task<object[]> Execute(byte[] actionScript, string moduleName = "Main Module", bool suppressException = true);

    void SetVariable(string name, object value);

    /// <summary>
    /// Synchronous, unlike Execute, and returns the script function's results as an array.
    /// </summary>
    object[] Call(string functionName, params object[] args);

    /// <summary>
    /// Whether the script runs for a user's action and may ask the user (dialogs, message boxes).
    /// </summary>
    bool IsInteractive { get; set; }
}
