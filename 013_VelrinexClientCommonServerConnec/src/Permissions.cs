/*
 * Access rights as combinable bit flags; for example, Show | Edit gives 3.
 */
using System;

namespace Velrinex.Client.Common.ServerConnector
{
    [Flags]
    public enum Permissions
    {
        None = 0,
        Show = 1 << 0,
        Edit = 1 << 1,
        AddNew = 1 << 2,
        Delete = 1 << 3
    }
}
