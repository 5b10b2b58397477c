/*
 * Adds showFormByGuid to the partial UserInterfaceHandler as a thin wrapper over
 * showFormByGuidAdditionalVariables.
 */
using Velrinex.Client.Common.Lua;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Lua
{
    public partial class UserInterfaceHandler : IUserInterface
    {
        public async Task showFormByGuid(ILuaEngine engine, string objectName, string designGuid, object guids, bool bLabel)
        {
            // Every argument passes through unchanged, null fills the final parameter, and
            // awaiting makes this task finish only when the callee's does.
            await showFormByGuidAdditionalVariables(engine, objectName, designGuid, guids, bLabel, null);
        }
    }
}
