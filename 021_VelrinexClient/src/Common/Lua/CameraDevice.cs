/*
 * Selects the front or rear camera; Front is zero, the default.
 */
namespace Velrinex.Client.Common.Lua;

public enum CameraDevice {
    Front = 0,
    Rear  = 1,
}
