/*
 * Shows a notification-area icon with two states, a default logo and a missed-call logo.
 * CallMissed switches to the missed-call state. A click in that state raises OnShowJournal and
 * returns the icon to the default, while a click in the default state raises OnShowCallControl.
 * After Dispose hides and frees the icon, clicks and CallMissed throw ObjectDisposedException.
 */
#region

using System.Windows.Forms;
using Velrinex.Client.Windows.TelephonyIntegration.Properties;

#endregion

namespace Velrinex.Client.Windows.TelephonyIntegration;

internal class TrayIcon : IDisposable
{
    // velrinex... Logo
    private NotifyIcon _notifyIcon;

    /// <summary>
    /// Records which icon is shown, so a click can choose between the journal and the call window
    /// without comparing icon objects.
    /// </summary>
    private Icons _currentIcon;
    /// <summary>
    /// Guards the icon and _currentIcon together, so they always change as a pair.
    /// </summary>
    private readonly object _sync;
    private readonly System.ComponentModel.IContainer _components;
    private bool _isAlreadyDisposed;

    public bool Visible
    {
        get => _notifyIcon != null && _notifyIcon.Visible;
        set
        {
            if (_notifyIcon != null) _notifyIcon.Visible = value;
        }
    }

    public TrayIcon()
    {
        _sync = new object();
        _components = new System.ComponentModel.Container();

        // Created with the container, so disposing _components also disposes the NotifyIcon.
        _notifyIcon = new NotifyIcon(_components)
        {
            // ein Tooltip, der beim Mauszeiger darüber angezeigt wird
            Text = @"Velrinex",
            Visible = true
        };

        ShowIconDefault();

        // Ein Klick öffnet das Anrufjournal
        _notifyIcon.Click += _notifyIcon_Click;
    }

    private void ShowIconDefault()
    {
        lock (_sync)
        {
            _notifyIcon.Icon = Resources.velrinex_signet;
            _currentIcon = Icons.Velrinex;
        }
    }

    private void _notifyIcon_Click(object sender, EventArgs e)
    {
        ThrowExceptionIfAlreadyDisposed();

        if (IsCallMissedIconVisible())
        {
            OnShowJournal?.Invoke();
            // Resetting after the journal opens means the next click goes to the call window
            // again.
            ShowIconDefault();
            return;
        }

        OnShowCallControl?.Invoke();
    }

    private void ThrowExceptionIfAlreadyDisposed()
    {
        if (_isAlreadyDisposed) throw new ObjectDisposedException("TrayIcon is already disposed");
    }

    private bool IsCallMissedIconVisible()
    {
        lock (_sync)
        {
            return _currentIcon == Icons.CallMissed;
        }
    }

    public void CallMissed()
    {
        ThrowExceptionIfAlreadyDisposed();
        ShowIconCallMissed();
    }

    private void ShowIconCallMissed()
    {
        lock (_sync)
        {
            _notifyIcon.Icon = Resources.velrinex_signet_call_missed;
            _currentIcon = Icons.CallMissed;
        }
    }

    public void Dispose()
    {
        Dispose(isDisposing: true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool isDisposing)
    {
        // Calls after the first do nothing.
        if (_isAlreadyDisposed) return;

        if (isDisposing)
        {
            // The icon is hidden and its image released before the container and the NotifyIcon
            // are disposed.
            if (_notifyIcon != null)
            {
                _notifyIcon.Visible = false;
                _notifyIcon.Icon?.Dispose();
                _notifyIcon.Icon = null;
            }
            
            _components?.Dispose();
            _notifyIcon?.Dispose();
            _notifyIcon = null;
        }

        _isAlreadyDisposed = true;
    }

    public event Action OnShowJournal;
    public event Action OnShowCallControl;

    private enum Icons
    {
        Velrinex = 0,
        CallMissed = 1
    }
}
