/*
 * Geolocation for Lua: availability and enabled checks, a desired accuracy and a change event. Its
 * position and address lookups return ILuaTask and take a timeout or a position.
 */
using System;
using Velrinex.Client.Common.Lua.Common;

namespace Velrinex.Client.Common.Lua;

public interface ILuaLocationService {
    double DesiredAccuracy { get; set; }

    bool IsGeolocationAvailable { get; }

    bool IsGeolocationEnabled { get; }

    event EventHandler LocationChanged;

    ILuaTask GetFirstAddressAsync(int timeout);

    ILuaTask GetAddressListAsync(int timeout);

    ILuaTask GetPositionAsync(int timeout);

    ILuaTask GetFirstAddressForPositionAsync(LuaPosition position);
}
