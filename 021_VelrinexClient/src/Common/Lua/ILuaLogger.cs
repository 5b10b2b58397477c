/*
 * Five-level logging sink for Lua messages, from Debug up to Fatal.
 */
namespace Velrinex.Client.Common.Lua;

public interface ILuaLogger {
    void Debug(string message);

    void Info(string message);

    void Warn(string message);

    void Error(string message);

    void Fatal(string message);
}
