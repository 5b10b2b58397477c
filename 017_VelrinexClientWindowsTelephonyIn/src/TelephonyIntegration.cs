/*
 * Connects a TAPI telephony layer to the desktop client through a lazily created single instance.
 * Init checks that the server offers the calls object, then sets up the calls connector, the
 * dialog and line ownership, and starts TAPI. AfterStartApplication must follow on the UI thread,
 * where it captures the synchronization context and creates the tray icon and the call window.
 * TAPI events for new calls and state changes write a journal entry through the calls connector
 * and store its id on the matching call context. They also push the number and contact to the call
 * window by posting to the UI thread. Dial requests from the desktop are normalized and placed
 * through the same TAPI object, and Release or application exit shuts down TAPI, line ownership
 * and the tray icon.
 */
#region

using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.TelephonyIntegration.Properties;
using Velrinex.Client.Windows.Controls;
using static Velrinex.Client.Windows.Controls.VelrinexDesktop;

#endregion

namespace Velrinex.Client.Windows.TelephonyIntegration;

public class TelephonyIntegration
{
    private const string methodConfigureTapi = "configureTapi";
    private static TelephonyIntegration instance;
    /// <summary>
    /// Set only after Init succeeds. ShowActionMenu, DoActionMenuMethod, AfterStartApplication and
    /// Release return early while it is false, so Release shuts down at most once per successful
    /// Init.
    /// </summary>
    private bool _enabled;

    private readonly Repository _repository;
    private readonly NTapi _nTapi;
    private readonly TapiLineOwner _tapiLineOwner;
    private readonly TelephonyCallsConnector _telephonyCallsConnector;
    private CallControlView _callControlView;
    /// <summary>
    /// Cancels a pending delayed hide of the call window. Each HideCallControl replaces it, and
    /// ShowCallControl cancels it.
    /// </summary>
    private CancellationTokenSource _hideCallControlCts;
    /// <summary>
    /// Captured in AfterStartApplication. ExecInUiThreadContext posts all UI work through it, so it
    /// must be set before any call event arrives.
    /// </summary>
    private SynchronizationContext _syncContext;
    private VelrinexDesktop _desktop;
    private readonly CallsDialog _callsDialog;
    private TrayIcon _trayIcon;

    public IServerConnector Connector { get; set; }

    #region singelton pattern

    public static TelephonyIntegration Instance
    {
        get
        {
            // Not synchronized: the instance is built on first access, and after ReleaseInstance
            // clears it, the next access builds a fresh one.
            if (instance == null) instance = new TelephonyIntegration();

            return instance;
        }
    }


    public static void ReleaseInstance()
    {
        // Release does nothing when Init never succeeded, but the reference is dropped either way.
        instance?.Release();
        instance = null;
    }

    #endregion

    private TelephonyIntegration()
    {
        _repository = new Repository();
        _telephonyCallsConnector = new TelephonyCallsConnector();
        _nTapi = new NTapi();
        _callsDialog = new CallsDialog();
        _tapiLineOwner = new TapiLineOwner();
        // When line ownership is confirmed later, this handler starts TAPI again.
        _tapiLineOwner.OwnerShipChecked += _tapiLineOwner_OwnerShipChecked;
    }

    ~TelephonyIntegration()
    {
        Release();
    }

    public bool Init(IServerConnector connector)
    {
        Log.Info(this, "Initializing TAPI subsystem");

        // An empty GUID means the server lacks the calls object, so Init returns false and the
        // integration stays disabled.
        if (connector.GetDatabaseObjectGUID("PI_TelephonyIntegration_Calls") == string.Empty)
        {
            Log.Warn(this, "Tapi plugin is not available on the current server, TAPI is not initialized.");
            return false;
        }

        _telephonyCallsConnector.Init(connector);
        _callsDialog.Init(connector);
        Connector = connector;

        // LoginData is asserted non-null here. A failed ownership setup throws, unlike the
        // missing-object case, which returns false.
        if (!_tapiLineOwner.Init(Connector.LoginData!.Server))
            throw new Exception("TAPI line ownership initialization error.");

        InitTapi();

        // Enabled only after TAPI has started, so an exception above leaves the instance disabled.
        _enabled = true;

        Log.Info(this, "Initializing TAPI subsystem - Done");
        return true;
    }

    public void Release()
    {
        if (_enabled==false) return;
        _enabled = false;
        if (_trayIcon!=null) _trayIcon.Visible = false;
        // Runs the exit handler directly, so shutdown happens even without an application exit. It
        // then unsubscribes, so a later exit does not shut down a second time.
        Current_Exit(null, null);
        System.Windows.Application.Current.Exit -= Current_Exit;
    }

    private void _tapiLineOwner_OwnerShipChecked(bool hasOwnerShip)
    {
        if (hasOwnerShip)
            InitTapi();
    }

    private void InitTapi()
    {
        // AlreadyInitialized counts as a failure, so a repeated start, such as the ownership
        // handler firing after Init, does not reattach events or reopen the line.
        if (!InitTapiInfrastructure()) return;

        AttachToNTapiEvents();
        InitTapiLine();
    }

    private bool InitTapiInfrastructure()
    {
        var (init, _) = _nTapi.InitTapiInfrastructure();

        if (init == NTapi.InfrastructureInit.AlreadyInitialized ||
            init == NTapi.InfrastructureInit.Error) return false;

        return true;
    }

    private void AttachToNTapiEvents()
    {
        // Removing the handlers before adding them keeps each one subscribed once, even if this
        // runs repeatedly.
        _nTapi.OnNewCall -= _nTapi_OnNewCall;
        _nTapi.OnCallStateChanged -= _nTapi_OnCallStateChanged;
        _nTapi.OnNewCall += _nTapi_OnNewCall;
        _nTapi.OnCallStateChanged += _nTapi_OnCallStateChanged;
    }

    private void InitTapiLine()
    {
        var config = _repository.Read();
        // The line is opened only when the stored configuration is marked active.
        if (config.Active)
            _nTapi.InitTapiLine(config);
    }

    public void ShowActionMenu(VelrinexDesktop desktop)
    {
        if (_enabled==false) return;
        // The configure action is offered only while the calls object is the active object on the
        // desktop.
        if (desktop.GetActiveObjectName() == "PI_TelephonyIntegration_Calls")
            desktop.ShowActionMenuMethod("", methodConfigureTapi, "TAPI Schnittstelle konfigurieren", null);
    }

    public void DoActionMenuMethod(EventDoActionMenuMethod method)
    {
        if (_enabled==false) return;
        if (method.Name == methodConfigureTapi)
        {
            method.Handled = true;
            // The dialog gets this instance's repository and TAPI object, so its settings go to
            // the same objects used here.
            new TapiConfigurationView(_repository, _nTapi).ShowDialog();
        }
    }

    public void AfterStartApplication(VelrinexDesktop desktop)
    {
        if (_enabled==false) return;
        // this plugin is started in same thread as the UI
        _syncContext = SynchronizationContext.Current;
        _trayIcon = new TrayIcon();
        _trayIcon.OnShowJournal += _trayIcon_OnShowJournal;
        _trayIcon.OnShowCallControl += _trayIcon_OnShowCallControl;
        _callControlView = new CallControlView(_nTapi);
        _callControlView.OnCallDrop += _callControlView_OnCallDrop;
        _callControlView.OnCallAnswer += _callControlView_OnCallAnswer;
        _callControlView.OnOpenVelrinexCall += _callControlView_OnOpenVelrinexCall;
        _desktop = desktop;

        // Exit cleanup is hooked only if this start method ran; Release removes the hook again.
        System.Windows.Application.Current.Exit += Current_Exit;
    }

    #region VelrinexInterfaceMethods


    public void BeforePhoneCall(
        VelrinexControlField.EventBeforePhoneCall callEvent)
    {
        Log.Info(this,
            $"{nameof(BeforePhoneCall)} : TapiLineConnected: '{_nTapi.IsCurrentTapiLineConnected()}' " +
            $"CanMakeCall: '{_nTapi.CanCurrentTapiLineMakeCall()}'");

        // The event is marked handled and dialed only when the current line is connected and able
        // to make a call; otherwise it is left unhandled.
        if (_nTapi.IsCurrentTapiLineConnected() && _nTapi.CanCurrentTapiLineMakeCall())
        {
            callEvent.Handled = true;

            string originNumber = callEvent.PhoneNumber;

            // The number is first made international and then turned into a dialable string, and
            // that second form is what MakeCall receives.
            string number = _nTapi.NumberToInternational(originNumber);
            number = _nTapi.ToDialable(number);

            Log.Info(this, $"{nameof(BeforePhoneCall)} : RawNumber: '{originNumber}' transfered to: '{number}'");

            _nTapi.MakeCall(number);
        }
    }

    #endregion

    private void _trayIcon_OnShowCallControl()
    {
        Log.Debug(this, "Show call control window");

        _callControlView.DoShow();
    }

    private void _trayIcon_OnShowJournal()
    {
        Log.Debug(this, "Show call journal");

        // Reads the journal id that ProcessCall stored on the last missed call's context. No
        // context, or a blank id, means nothing opens.
        var velrinexCallId = _nTapi.CallContexts.GetCallContextFromLastMissedCall()?.GetJournalId();

        if (string.IsNullOrWhiteSpace(velrinexCallId)) return;

        ShowJournalEntry(velrinexCallId);
    }

    private void _callControlView_OnOpenVelrinexCall(string velrinexCallId) => ShowJournalEntry(velrinexCallId);

    private void ShowJournalEntry(string velrinexCallId)
    {
        // The id travels as a one-element object array in the post state and is unpacked by
        // CastToVelrinexCallId inside the UI callback.
        ExecInUiThreadContext(async o =>
        {
            try
            {
                // Failures while unpacking or opening the dialog are shown to the user here
                // instead of only reaching the log in ExecInUiThreadContext.
                var callId = CastToVelrinexCallId(o);
                await _callsDialog.Show(_desktop, callId);
            }
            catch (Exception ex)
            {
                ClientMethods.ShowException(this, ex);
            }
        }, new object[] { velrinexCallId });
    }

    private string CastToVelrinexCallId(object o)
    {
        return (o as object[])[0] as string;
    }

    private void _callControlView_OnCallDrop(string number) => _nTapi.CallDrop(number);

    private void _callControlView_OnCallAnswer(string number) => _nTapi.CallAnswer(number);

    private void Current_Exit(object sender, System.Windows.ExitEventArgs e)
    {
        Log.Info(this, "Closing TAPI interface.");
        // Shuts down TAPI first, then line ownership, then the tray icon if AfterStartApplication
        // created one.
        _nTapi.ShutDown();
        _tapiLineOwner.ShutDown();
        _trayIcon?.Dispose();
    }

    private async void _nTapi_OnCallStateChanged(NTapi.CallStateChangedStates state)
    {
        Log.Debug(this, "CallState changed event: " + state.GetStateForLog());

        try
        {
            // Offering and ringback both show the call window. Ringback is an outgoing call being
            // placed, so it is also written to the journal as outgoing using the called id. The
            // return skips the disconnect checks below.
            if (state.IsCurrentOffering || state.IsCurrentRingback)
            {
                Log.Debug(this, "Incoming call, showing call control window");
                ShowCallControl();
                
                if(state.IsCurrentRingback)
                    await ProcessCall(state.OrigState.Call.CalledId, CallTypes.CallOutgoing);
                return;
            }

            // Beim Auflegen kann der Anruf Beendet werden
            if (state.IsCurrentDisconnected)
            {
                Log.Debug(this, "Disconnected, hide call control window");
                // The hide is delayed, so a new call arriving within the delay keeps the window
                // open.
                HideCallControl();
            }

            // A missed call is inbound, disconnected and never connected; for example, it rang and
            // the caller hung up before it was answered.
            if (state.IsInbound && state.IsCurrentDisconnected && !state.WasConnectedBefore)
            {
                Log.Debug(this, "Missed call, updating tray icon.");
                _trayIcon.CallMissed();
            }
        }
        catch (Exception ex)
        {
            ClientMethods.ShowException(this, ex);
        }
    }

    private void ShowCallControl()
    {
        // Cancelling the pending hide first stops an earlier disconnect's delayed hide from
        // closing the window during this new call.
        _hideCallControlCts?.Cancel();
        ExecInUiThreadContext(
            o =>
            {
                _callControlView.Reset();
                _callControlView.DoShow();
            });
    }

    private async void HideCallControl()
    {
        try
        {
            // Each hide cancels the previous one and waits 10 seconds. The continuation runs
            // whether or not the delay was cancelled, so it checks its own token before hiding.
            // For example, a disconnect at 0 s followed by an offering at 4 s cancels the token,
            // and the continuation then runs at 4 s and leaves the window shown.
            _hideCallControlCts?.Cancel();
            var cts = _hideCallControlCts = new CancellationTokenSource();
            await Task.Delay(TimeSpan.FromSeconds(10), cts.Token)
                .ContinueWith(t => ExecInUiThreadContext(o => { if (!cts.IsCancellationRequested) _callControlView.Hide(); }));
        }
        catch (Exception ex)
        {
            Log.Error(this, "Fehler bei HideCallControl", ex);
        }
    }

    private async void _nTapi_OnNewCall(string callerId)
    {
        try
        {
            Log.Debug(this, "Incoming call...");
            await ProcessCall(callerId, CallTypes.CallIncoming);
        }
        catch (Exception ex)
        {
            ClientMethods.ShowException(this, ex);
        }
    }

    private async Task ProcessCall(string callerId, CallType callType)
    {
        Log.Debug(this, "Processing call from " + callerId);

        var num = callerId;
        // The normalized number is used for display, for the journal entry and for the call
        // context lookup, so all three share one form.
        callerId = _nTapi.NumberToInternational(callerId);
        Log.Info(this, "Before: " + num + " Transformed: " + callerId);

        ExecInUiThreadContext(o => { _callControlView.ShowNumber(o.ToString()); }, callerId);
        // Write returns the id of the new journal entry, which is kept on the call context and
        // used to read back the contact.
        var velrinexCallId = await _telephonyCallsConnector.Write(callerId, callType);

        // Save the journal id on the call context, to find it later in order to navigate to it
        _nTapi.CallContexts.GetCallContext(callerId)?.SetJournalId(velrinexCallId);

        // Read returns a contact and a call id. The window receives both only when the contact is
        // not empty; otherwise the case is just logged.
        var (contact, readCallId) = await _telephonyCallsConnector.Read(velrinexCallId);

        if (!contact.IsEmpty)
            ExecInUiThreadContext(o =>
            {
                var (destructuredContact, callId) = CastToContactAndVelrinexCallId(o);
                _callControlView.ShowContact((destructuredContact, callId));
            }, new object[] { contact, readCallId });
        else Log.Info(this, $"Contact.IsEmpty callerId: '{callerId}' callType: '{callType}'");
    }

    private void ExecInUiThreadContext(SendOrPostCallback action, object state = null)
    {
        // Post queues the callback without waiting, so callers go on before the UI updates.
        // Exceptions inside the callback are logged instead of reaching the UI message loop.
        _syncContext.Post(o =>
        {
            try
            {
                action(o);
            }
            catch (Exception ex)
            {
                Log.Error(this, "Fehler bei ExecInUiThreadContext", ex);
            }
        }, state);
    }

    private (Contact DestructuredContact, string CallId) CastToContactAndVelrinexCallId(object o)
    {
        // Expects a two-element array of contact then call id, as built in ProcessCall.
        var os = o as object[];
        var destructuredContact = os[0] as Contact;
        var callId = os[1] as string;
        return (destructuredContact, callId);
    }
}
