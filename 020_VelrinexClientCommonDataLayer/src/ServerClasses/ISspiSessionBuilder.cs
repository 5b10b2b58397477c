/*
 * Exchanges byte tokens through a callback and yields a session Guid.
 */
using System.Threading.Tasks;

namespace Velrinex.Client.Common.DataLayer.ServerClasses
{

    public interface ISspiSessionBuilder
    {
        Task<Guid> EstablishSspiSession(Func<Guid, byte[], Task<byte[]>> sendMethod);
    }
}
