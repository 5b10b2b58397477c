/*
 * Carries one settable Handled flag, false until a receiver sets it.
 */
namespace Velrinex.Client.Common.Lua.Common
{
    public class EventArgsWrapper
    {
        public bool Handled { get; set; }
    }
}
