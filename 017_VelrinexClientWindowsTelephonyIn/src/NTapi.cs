/*
 * Wraps a TAPI manager: it initializes the infrastructure once, opens a line chosen by its
 * configured key, forwards line events to subscribers, and answers, drops or places calls.
 * GetTapiLines returns lines only after InitTapiInfrastructure has succeeded. InitTapiLine first
 * releases any current line (unsubscribe, close, dispose) and then opens the new one. New offering
 * calls and every state change are raised through Task.Factory.StartNew, so subscribers do not run
 * inside the line's event handler. Numbers are converted with NumberToInternational using the
 * default country read at init, and the result is used to look up call contexts for answer and
 * drop.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JulMar.Atapi;
using Velrinex.Client.Common.Logging;
using TapiAddress = System.String;

namespace Velrinex.Client.Windows.TelephonyIntegration;

public class NTapi : INTapiServices
{
	private readonly TapiManager _tapi;
	private bool _isInitialized;
	private TapiLine _currentLine;
	private readonly TapiCallContexts _callContexts;

	public event Action<TapiAddress> OnNewCall;
	public event Action<CallStateChangedStates> OnCallStateChanged;
	/// <summary>
	/// Empty until InitTapiInfrastructure succeeds, so conversions made before that give
	/// PhoneNumber an empty country.
	/// </summary>
	private string _defaultCountry = string.Empty;

	public NTapi()
	{
		_tapi = new TapiManager("velrinex cti");
		_callContexts = new TapiCallContexts(this);
	}

	public TapiCallContexts CallContexts => _callContexts;

	public enum InfrastructureInit
	{
		Succeeded,
		Error,
		AlreadyInitialized
	}

	public (InfrastructureInit, string) InitTapiInfrastructure()
	{
		try
		{
			// A second call returns AlreadyInitialized without touching the manager again.
			if (_isInitialized)
			{
				Log.Error(this, "TAPI ist bereits initialisiert", method: nameof(InitTapiInfrastructure));
				return (InfrastructureInit.AlreadyInitialized, "Tapi is already initialized");
			}

			if (!_tapi.Initialize())
			{
				Log.Error(this, "Fehler bei der Initialisierung", method: nameof(InitTapiInfrastructure));
				return (InfrastructureInit.Error, "Fehler bei der Initialisierung der TAPI Infrastruktur aufgetreten.");
			}

			// Set only after Initialize returns true, so a failed attempt can be retried.
			_isInitialized = true;
			_defaultCountry = _tapi.GetDefaultCountry();
			Log.Error(this, "Init succeeded. DefaultCountry: " + _defaultCountry, method: nameof(InitTapiInfrastructure));
		}
		catch (Exception e)
		{
			Log.Error(this, "Fehler bei der Initialisierung", e, nameof(InitTapiInfrastructure));
			return (InfrastructureInit.Error, "Fehler bei der Initialisierung der TAPI Infrastruktur aufgetreten: " + e.Message);
		}


		return (InfrastructureInit.Succeeded, string.Empty);
	}

	public Tuple<bool, string> InitTapiLine(Configuration configuration)
	{
		// The old line is released first, so its handlers do not keep firing next to the new
		// line's.
		if (IsTapiLineActive())
		{
			Log.Info(this, "TAPI Line ist active => deinit", method: nameof(InitTapiLine));
			DeInitTapiLine();

		}

		// TryGetLine takes the first line whose key contains the configured string; this is a
		// substring match, so an empty key matches the first line.
		if (TryGetLine(configuration.TapiLine, out var line))
		{
			// SetCurrentLine throws when the line cannot be opened, and that exception is not
			// caught here, so it reaches the caller.
			SetCurrentLine(line);
			Log.Info(this, "TAPI Line " + line.Name + " wurde gewählt und erfolgreich geöffnet", method: nameof(InitTapiLine));
			return new Tuple<bool, string>(true, string.Empty);
		}

		Log.Info(this, "Die ursprüngliche konfigurierte TAPI Leitung " + configuration.TapiLine + " wurde nicht gefunden.",
			method: nameof(InitTapiLine));
		return new Tuple<bool, string>(false,
			"Die ursprüngliche konfigurierte TAPI Leitung " + configuration.TapiLine + " wurde nicht gefunden.");
	}

	private bool IsTapiLineActive()
	{
		return _currentLine != null;
	}

	private void DeInitTapiLine()
	{
		if (_currentLine == null)
		{
			return;
		}

		// Handlers are detached before Close and Dispose, and clearing the field makes
		// IsTapiLineActive report false.
		_currentLine.NewCall -= _currentLine_IncomingCall;
		_currentLine.CallStateChanged -= _currentLine_CallStateChanged;
		_currentLine.Close();
		_currentLine.Dispose();
		_currentLine = null;
	}

	private bool TryGetLine(string key, out TapiLine line)
	{
		line = null;
		foreach (var tapiLine in _tapi.Lines)
		{
			if (TapiLineServices.CreateKey(tapiLine).Contains(key))
			{
				line = tapiLine;
				return true;
			}
		}

		return false;
	}

	private void SetCurrentLine(TapiLine newLine)
	{
		Log.Debug(this, $"Setup current line {newLine.Id}, {newLine.Name}", method: nameof(SetCurrentLine));
		_currentLine = newLine;
		_currentLine.NewCall += _currentLine_IncomingCall;
		_currentLine.CallStateChanged += _currentLine_CallStateChanged;

		if (!_currentLine.IsOpen)
		{
			// Opens the line with every media mode listed in its capabilities.
			_currentLine.Open(_currentLine.Capabilities.MediaModes);
		}

		// This second check covers an Open call that returned without leaving the line open.
		if (!_currentLine.IsOpen)
		{
			throw new Exception("Unable to open TAPI line");
		}
	}

	public void CloseTapiLine()
	{
		try
		{
			if (_currentLine == null)
			{
				return;
			}

			_currentLine.Close();
			DeInitTapiLine();
		}
		catch (Exception e)
		{
			Log.Error(this, "Fehler", e, nameof(CloseTapiLine));
		}
	}

	private void _currentLine_IncomingCall(object sender, NewCallEventArgs e)
	{
		// Every new call is recorded as a context, but only offering calls are reported to
		// subscribers.
		var callContext = _callContexts.AddContext(e.Call);
		Log.Info(this, $"CallerId='{e.Call.CallerId}: Inbound='{((e.Call.CallOrigin & CallOrigin.Inbound) != 0)}' Outbound='{((e.Call.CallOrigin & CallOrigin.Outbound) != 0)}'", method: nameof(_currentLine_IncomingCall));

		if (callContext.IsOffering())
		{
			// The caller id is passed as task state and converted to international form before
			// OnNewCall is raised.
			Task.Factory.StartNew(o =>
			{
				var val = NumberToInternational(o.ToString());
				OnNewCall?.Invoke(val);
			}, e.Call.CallerId);
		}
	}

	private void _currentLine_CallStateChanged(object sender, CallStateEventArgs e)
	{
		var states = new CallStateChangedStates(e);
		Log.Info(this, "TAPI state change: " + states.GetStateForLog(), method: nameof(_currentLine_CallStateChanged));
		var callContext = _callContexts.GetCallContext(Guid.Empty);

		// Idle clears the context. Proceeding attaches the first outbound call on the line as a
		// context and copies the event call's CalledId into states.
		if (states.IsCurrentIdle)
		{
			callContext?.Clear();
		}
		else if (states.IsCurrentProceeding)
		{
			foreach (var call in _currentLine.GetCalls())
			{
				if ((call.CallOrigin & CallOrigin.Outbound) == CallOrigin.Outbound)
				{
					Log.Info(this, "currentCall wurde gesetzt", method: nameof(_currentLine_CallStateChanged));
					states.CalledId = e.Call.CalledId;
					_callContexts.AddContext(call as TapiCall);
					break;
				}
			}

		}

		// A disconnect straight after anything other than Connected counts as missed and records a
		// new Guid; for example, Offering to Disconnected counts, while Connected to Disconnected
		// does not.
		if (states.IsCurrentDisconnected && !states.WasConnectedBefore)
		{
			_callContexts.SetLastMissedCallId(Guid.NewGuid());
		}


		// The states object is passed as task state, so each raised event gets its own instance.
		Task.Factory.StartNew(o =>
		{
			var by = o as CallStateChangedStates;
			OnCallStateChanged?.Invoke(by);
		}, states);
	}

	public void DeInit()
	{
		DeInitTapiLine();
	}

	public IReadOnlyList<TapiLine> GetTapiLines()
	{
		// Before init, callers get an empty list instead of querying the manager.
		return _isInitialized ? _tapi.Lines : Array.Empty<TapiLine>();
	}

	public void CallAnswer(string number)
	{
		ExecSafe(() =>
		{
			// The number goes through the same NumberToInternational used for OnNewCall before the
			// lookup; when no context is found, nothing happens.
			var callContext = _callContexts.GetCallContext(NumberToInternational(number));
			Log.Info(this, $"CallContextFound: {callContext != null} currentCall==null => {callContext?.IsEmpty}", method: nameof(CallAnswer));
			callContext?.CallAnswer();
		});
	}

	public void CallDrop(string number)
	{
		ExecSafe(() =>
		{
			var callContext = _callContexts.GetCallContext(NumberToInternational(number));
			Log.Info(this, $"CallContextFound: {callContext != null} currentCall==null => {callContext?.IsEmpty}", method: nameof(CallDrop));
			callContext?.CallDrop();
		});
	}

	/// <summary>
	/// Exceptions from the wrapped action are logged and never reach the UI caller.
	/// </summary>
	private void ExecSafe(Action exec)
	{
		try
		{
			exec();
		}
		catch (Exception e)
		{
			Log.Error(this, "Fehler", e, nameof(ExecSafe));
		}
	}

	public void ShutDown()
	{
		try
		{
			DeInitTapiLine();
			// The line is released before the manager is shut down.
			_tapi?.Shutdown();
		}
		catch (Exception e)
		{
			Log.Error(this, "Fehler", e, nameof(ShutDown));
		}
	}

	public bool IsCurrentTapiLineConnected()
	{
		if (_currentLine == null)
		{
			return false;
		}

		return _currentLine.IsOpen;
	}

	public bool CanCurrentTapiLineMakeCall()
	{
		// False when no line has been selected.
		return _currentLine != null && _currentLine.Status.CanMakeCall;
	}

	public void MakeCall(TapiAddress address)
	{
		ExecSafe(() =>
		{
			Log.Info(this, "address: " + address, method: nameof(MakeCall));
			// With no current line, the call fails inside ExecSafe and is only logged.
			_currentLine.MakeCall(address);
		});
	}

	public string ToDialable(string toTranslate)
	{
		// TranslateNumber applies TAPI's dialing rules; the display form is logged and the
		// dialable form returned.
		var translated = _currentLine.TranslateNumber(toTranslate);
		Log.Info(this, $"TranslateNumber toTranslate: '{toTranslate}' translated: '{translated.DisplayNumber}'", method: nameof(ToDialable));

		return translated.DialableNumber;
	}

	public string NumberToInternational(string numberToConvert)
	{
		var retVal = new PhoneNumber(_defaultCountry).ToInternational(numberToConvert);
		Log.Info(this, $"NumberToConvert: '{numberToConvert}' Converted: '{retVal}' DefaultCountry: {_defaultCountry}",
			method: nameof(NumberToInternational));
		return retVal;
	}

	/// <summary>
	/// A snapshot of one state change: old and current state, the raw event args and an inbound
	/// flag. CalledId is filled only by the handler's Proceeding branch.
	/// </summary>
	public class CallStateChangedStates
	{
		public CallState Old { get; }
		public CallState Current { get; }
		public CallStateEventArgs OrigState { get; }
		public bool IsInbound { get; }
		public string CalledId { get; set; }

		public CallStateChangedStates(CallStateEventArgs origState)
		{
			Old = origState.OldCallState;
			Current = origState.CallState;
			OrigState = origState;
			// A bit test, because CallOrigin can carry several flags at once.
			IsInbound = (origState.Call.CallOrigin & CallOrigin.Inbound) != 0;
		}

		// Der Anruf wird an dem Endgerät momentan signalisiert.
		public bool IsCurrentOffering => Current == CallState.Offering;

		// Der Anrufer hört das Freizeichen.
		public bool IsCurrentRingback => Current == CallState.Ringback;

		public bool IsCurrentIdle => Current == CallState.Idle;

		public bool IsCurrentProceeding => Current == CallState.Proceeding;

		//	Die Verbindung wird unvorhergesehen aufgelöst.
		public bool IsCurrentDisconnected => Current == CallState.Disconnected;

		/// <summary>
		/// Only the immediately preceding state counts; a call that was connected earlier but
		/// passed through another state reads false.
		/// </summary>
		public bool WasConnectedBefore => Old == CallState.Connected;

		public string GetStateForLog()
		{
			return
				$"OldCallState: '{Old}' CurrentCallState: '{Current}' IsInbound: '{IsInbound}' IsCurrentOffering: '{IsCurrentOffering}' IsCurrentRingback: '{IsCurrentRingback}' IsCurrentIdle: '{IsCurrentIdle}' IsCurrentProceeding: '{IsCurrentProceeding}' IsCurrentDisconnected: '{IsCurrentDisconnected}' WasConnectedBefore: '{WasConnectedBefore}'";
		}
	}
}
