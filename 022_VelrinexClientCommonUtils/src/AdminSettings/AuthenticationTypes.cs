/*
 * Declares authentication methods as bit flags, so several can be combined with bitwise OR.
 */
using System;

namespace Velrinex.Client.Common.Utils.AdminSettings
{
    [Flags]
    public enum AuthenticationTypes
    {
        VelrinexCredentials = 0x01,
        ADWindowsToken = 0x02,
        ADCredentials = 0x04
    }
}
