/*
 * Contracts for server methods that parse a JSON result string into a T value and expose an action
 * that takes that value.
 */
using System;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Common.ServerConnector
{
    public interface IServerMethodWithResult<T, R> : IServerMethod<T>
    {
        R Result { get; }
    }

    public interface IServerMethod<T> : IServerMethod
    {
        T ProcessResult(string resultJsonString);

        Action<T> AfterAction { get; }
    }
}
