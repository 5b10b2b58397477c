/*
 * Declares callback signatures for timer code: an elapsed-event handler and a state-passing
 * callback.
 */
namespace Velrinex.Client.Common.Utils.Timer
{
    public delegate void ElapsedEventHandler(object sender, ElapsedEventArgs e);

    public delegate void TimerCallback(object state);
}
