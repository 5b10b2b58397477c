/*
 * Marks whether a login info entry is new, modified, removed or untouched.
 */
namespace Velrinex.Client.Common.Login.Desktop;

public enum LoginInfoStates {
    None      = 0,
    New       = 1,
    Modified  = 2,
    Removed   = 3,
    Untouched = 4,
}
