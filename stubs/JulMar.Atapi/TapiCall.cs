// Stand-in for JulMar.Atapi (telephony device; see README.md): a plain stand-in written from its
// callers in part 017. No TAPI service or device is here.
using System;

namespace JulMar.Atapi
{
    /// <summary>One call on a line.</summary>
    public class TapiCall
    {
        private readonly TapiLine _line;

        public TapiCall(TapiLine line, CallOrigin callOrigin, string callerId, string calledId)
        {
            _line = line;
            CallOrigin = callOrigin;
            CallerId = callerId;
            CalledId = calledId;
            CallState = callOrigin == CallOrigin.Inbound ? CallState.Offering : CallState.Dialing;
        }

        public CallOrigin CallOrigin { get; }
        public string CallerId { get; }
        public string CalledId { get; }
        public CallState CallState { get; private set; }

        public void Answer()
        {
            if (CallState != CallState.Offering)
                throw new InvalidOperationException("The call is not offered.");
            SetState(CallState.Connected);
        }

        /// <summary>
        /// Drop moves the call to Disconnected and then to Idle at once, reporting each step to the
        /// line. A real call gets these states later, from TAPI events.
        /// </summary>
        public void Drop()
        {
            SetState(CallState.Disconnected);
            SetState(CallState.Idle);
        }

        internal void SetState(CallState state)
        {
            var old = CallState;
            CallState = state;
            _line.OnCallStateChanged(this, old);
        }
    }

    public class NewCallEventArgs : EventArgs
    {
        public NewCallEventArgs(TapiCall call)
        {
            Call = call;
        }

        public TapiCall Call { get; }
    }

    public class CallStateEventArgs : EventArgs
    {
        public CallStateEventArgs(TapiCall call, CallState callState, CallState oldCallState)
        {
            Call = call;
            CallState = callState;
            OldCallState = oldCallState;
        }

        public TapiCall Call { get; }
        public CallState CallState { get; }
        public CallState OldCallState { get; }
    }

    [Flags]
    public enum CallState
    {
        None = 0,
        Idle = 0x1,
        Offering = 0x2,
        Accepted = 0x4,
        Dialtone = 0x8,
        Dialing = 0x10,
        Ringback = 0x20,
        Busy = 0x40,
        Connected = 0x100,
        Proceeding = 0x200,
        OnHold = 0x400,
        Disconnected = 0x4000
    }

    [Flags]
    public enum CallOrigin
    {
        Unknown = 0,
        Outbound = 0x1,
        Internal = 0x2,
        External = 0x4,
        Inbound = 0x80
    }

    [Flags]
    public enum BearerModes
    {
        None = 0,
        Voice = 0x1,
        Speech = 0x2,
        Data = 0x10
    }

    [Flags]
    public enum MediaModes
    {
        None = 0,
        InteractiveVoice = 0x4,
        AutomatedVoice = 0x8,
        DataModem = 0x10
    }
}
