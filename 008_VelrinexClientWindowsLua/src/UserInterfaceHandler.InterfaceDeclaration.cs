using Velrinex.Client.Windows.Lua;

namespace Velrinex.Client.Windows.Lua
{
    public partial class UserInterfaceHandler : Velrinex.Client.Common.Lua.IUserInterface
    {
    }
}
