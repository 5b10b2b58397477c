/*
 * Carries a 32-bit int length, since BigInt aliases Int32.
 */
namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    public interface IServerSendReceiveInitEventArgs
    {
        // Length
        BigInt Length { get; set; }
    }
}
