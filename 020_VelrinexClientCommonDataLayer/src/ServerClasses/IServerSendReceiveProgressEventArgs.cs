/*
 * Progress Value is 32-bit, because BigInt aliases Int32.
 */
namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    public interface IServerSendReceiveProgressEventArgs
    {
        // Value
        BigInt Value { get; set; }
    }
}
