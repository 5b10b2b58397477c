/*
 * Holds one TAPI call and the journal id tied to it, guarding both with one lock so different
 * threads can set, query, answer or drop the call. Clear drops the call but keeps the journal id.
 * IsOffering checks the call's state flags for Offering and returns false when no call is held.
 */
using JulMar.Atapi;

namespace Velrinex.Client.Windows.TelephonyIntegration
{
    public class TapiCallContext : ICallContext
    {
        private TapiCall _currentCall;
        private string _journalId;
        private readonly object _sync;

        public TapiCallContext()
        {
            _sync = new object();
        }

        public void SetCall(TapiCall call)
        {
            lock (_sync)
            {
                _currentCall = call;
            }
        }

        /// <summary>
        /// Unlike the other members, this getter reads the field without taking the lock.
        /// </summary>
        public TapiCall Call => _currentCall;

        public void SetJournalId(string id)
        {
            lock (_sync)
            {
                _journalId = id;
            }
        }

        public string GetJournalId()
        {
            lock (_sync)
            {
                return _journalId;
            }
        }

        public void Clear()
        {
            lock (_sync)
            {
                _currentCall = null;
            }
        }

        public bool IsEmpty
        {
            get
            {
                lock (_sync)
                {
                    return _currentCall == null;
                }
            }
        }

        public bool IsOffering()
        {
            return CheckStateSync(CallState.Offering);
        }

        private bool CheckStateSync(CallState state)
        {
            lock (_sync)
            {
                if (_currentCall == null)
                    return false;

                // This is a bitwise flag test, so it is true whenever the Offering bit is among
                // the call's state bits.
                return (_currentCall.CallState & state) == state;
            }
        }

        public void CallAnswer()
        {
            lock (_sync)
            {
                // The lock is held during Answer and Drop, so SetCall or Clear on another thread
                // waits until the library call returns.
                _currentCall?.Answer();
            }
        }

        public void CallDrop()
        {
            lock (_sync)
            {
                _currentCall?.Drop();
            }
        }
    }
}
