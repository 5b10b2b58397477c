/*
 * Holds a result and a success flag; Complete uses a WPF RoutedEventHandler.
 */
using System.Windows;

namespace Velrinex.Client.Common.Lua;

public interface ILuaFutureObject {
    object Result { get; set; }

    bool Succeed { get; set; }

    event RoutedEventHandler Complete;

    void Completed();
}
