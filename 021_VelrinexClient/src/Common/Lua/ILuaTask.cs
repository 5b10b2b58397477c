/*
 * Asynchronous result with a completion flag, an event and named Lua callback registration.
 */
namespace Velrinex.Client.Common.Lua;

public interface ILuaTask {
    object Result { get; }

    bool Complete { get; }

    event TaskEventHandler TaskCompleted;

    void AddEvent(string eventName, string luaFunctionName);
}
