// Stand-in for JulMar.Atapi (telephony device; see README.md): a plain stand-in written from its
// callers in part 017. No TAPI service or device is here.
using System;
using System.Collections.Generic;

namespace JulMar.Atapi
{
    /// <summary>A telephone line of a TAPI service provider.</summary>
    public class TapiLine : IDisposable
    {
        private readonly List<TapiCall> _calls = new List<TapiCall>();

        public TapiLine(int id, int permanentId, string name, LineCapabilities capabilities)
        {
            Id = id;
            PermanentId = permanentId;
            Name = name;
            Capabilities = capabilities;
            Status = new LineStatus(this);
        }

        public int Id { get; }
        public int PermanentId { get; }
        public string Name { get; }
        public LineCapabilities Capabilities { get; }
        public LineStatus Status { get; }
        public bool IsOpen { get; private set; }

        public event EventHandler<NewCallEventArgs> NewCall;
        public event EventHandler<CallStateEventArgs> CallStateChanged;

        public void Open(MediaModes mediaModes)
        {
            IsOpen = true;
        }

        public void Close()
        {
            IsOpen = false;
        }

        public TapiCall[] GetCalls()
        {
            return _calls.ToArray();
        }

        /// <summary>Places an outgoing call; the call is proceeding until a device answers.</summary>
        public TapiCall MakeCall(string address)
        {
            if (!IsOpen)
                throw new InvalidOperationException("The line is not open.");
            var call = new TapiCall(this, CallOrigin.Outbound, string.Empty, address);
            _calls.Add(call);
            call.SetState(CallState.Proceeding);
            return call;
        }

        /// <summary>A dialable number is the number with its spaces, brackets and dashes taken out.</summary>
        public NumberInfo TranslateNumber(string number)
        {
            var dialable = new System.Text.StringBuilder();
            foreach (var c in number ?? string.Empty)
                if (char.IsDigit(c) || c == '+' || c == '*' || c == '#')
                    dialable.Append(c);
            return new NumberInfo(dialable.ToString(), number);
        }

        internal void OnCallStateChanged(TapiCall call, CallState oldState)
        {
            if (call.CallState == CallState.Idle)
                _calls.Remove(call);
            CallStateChanged?.Invoke(this, new CallStateEventArgs(call, call.CallState, oldState));
        }

        /// <summary>A call that the device offers on this line (an incoming call).</summary>
        protected void OnNewCall(TapiCall call)
        {
            _calls.Add(call);
            NewCall?.Invoke(this, new NewCallEventArgs(call));
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class LineCapabilities
    {
        public LineCapabilities(BearerModes bearerModes, MediaModes mediaModes)
        {
            BearerModes = bearerModes;
            MediaModes = mediaModes;
        }

        public BearerModes BearerModes { get; }
        public MediaModes MediaModes { get; }
    }

    public class LineStatus
    {
        private readonly TapiLine _line;

        internal LineStatus(TapiLine line)
        {
            _line = line;
        }

        public bool CanMakeCall => _line.IsOpen;
    }

    public class NumberInfo
    {
        public NumberInfo(string dialableNumber, string displayNumber)
        {
            DialableNumber = dialableNumber;
            DisplayNumber = displayNumber;
        }

        public string DialableNumber { get; }
        public string DisplayNumber { get; }
    }
}
