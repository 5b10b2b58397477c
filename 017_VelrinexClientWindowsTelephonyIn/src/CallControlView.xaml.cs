/*
 * Topmost call-control window: it shows the caller's number and caller details, and raises events
 * when its buttons are clicked (answer, drop, open call record). Answer and drop pass the
 * displayed number, and the open-call event passes the id stored by ShowContact. Once the native
 * handle exists, the window strips its maximize style and greys out Close in the system menu.
 * Minimizing hides the window, and DoShow brings it back at the bottom-right of the work area.
 * Reset clears the shown data between calls.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.TelephonyIntegration;

public partial class CallControlView
{
	private readonly NTapi _nTapi;
	/// <summary>
	/// Empty until ShowContact stores the record id, and Reset empties it again, so the open-call
	/// event can carry an empty string.
	/// </summary>
	private string _velrinexCallId;
	private IntPtr _windowHandle;
	private IntPtr _menuHandle;
	/// <summary>
	/// Answer and drop handlers receive the text of lblNumber, or null when the label's content is
	/// null.
	/// </summary>
	public event Action<string> OnCallAnswer;
	public event Action<string> OnCallDrop;
	public event Action<string> OnOpenVelrinexCall;

	#region Pinvoke

	[System.Runtime.InteropServices.DllImport("user32.dll")]
	private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

	[System.Runtime.InteropServices.DllImport("user32.dll")]
	private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

	[System.Runtime.InteropServices.DllImport("user32.dll")]
	private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

	[System.Runtime.InteropServices.DllImport("user32.dll")]
	private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

	#endregion

	private const int GWL_STYLE = -16; //GWL_STYLE
	private const int WS_MAXIMIZEBOX = 0x10000; //maximize button

	private const uint MF_BYCOMMAND = 0;

	private const uint MF_GRAYED = 0x00001;

	private const uint MF_ENABLED = 0x000;


	/// <summary>
	/// Close's system-menu command id; it is addressed by command because MF_BYCOMMAND is 0.
	/// </summary>
	private const uint SC_CLOSE = 0xF060;

	public CallControlView(NTapi nTapi)
	{
		InitializeComponent();
		_nTapi = nTapi;
		Topmost = true;
		_velrinexCallId = string.Empty;

		// The native window handle does not exist before SourceInitialized, so the style and menu
		// changes wait for that event.
		SourceInitialized += CallControlView_SourceInitialized;
		StateChanged += CallControlView_StateChanged;
	}

	private void CallControlView_StateChanged(object sender, EventArgs e)
	{
		// Minimizing hides the window instead of leaving it on the taskbar; the drop button also
		// ends up here because it minimizes.
		if (WindowState == WindowState.Minimized)
		{
			Hide();
		}
	}

	private void CallControlView_SourceInitialized(object? sender, EventArgs e)
	{
		_windowHandle = new WindowInteropHelper(this).Handle;
		DisableMenuMaximize();
		DisableMenuClose();
	}

	private void DisableMenuMaximize()
	{
		try
		{
			// Reads the current style, clears only the maximize bit and writes it back, so every
			// other style bit is kept.
			SetWindowLong(_windowHandle, GWL_STYLE, GetWindowLong(_windowHandle, GWL_STYLE) & ~WS_MAXIMIZEBOX);
		}
		catch (Exception ex)
		{
			Log.Error(this, ex.Message, ex, nameof(DisableMenuMaximize));
		}
	}

	/// <summary>
	/// Greys out Close in the window's system menu, so the window is hidden by minimizing only.
	/// </summary>
	private void DisableMenuClose()
	{
		try
		{
			_menuHandle = GetSystemMenu(_windowHandle, false);
			// The flags combine to 0 | 1 = 1: the item is found by its command id and greyed.
			EnableMenuItem(_menuHandle, SC_CLOSE, MF_BYCOMMAND | MF_GRAYED);
		}
		catch (Exception ex)
		{
			Log.Error(this, ex.Message, ex, nameof(DisableMenuClose));
		}
	}

	public void DoShow()
	{
		// Aligns the window's right and bottom edges with the work area at maximum size; for
		// example, width 1920 and MaxWidth 300 give Left 1620.
		Left = SystemParameters.WorkArea.Width - MaxWidth;
		Top = SystemParameters.WorkArea.Height - MaxHeight;
		Show();
		// Show alone does not undo a Minimized state left by a drop or by the user, so the state
		// is set back to Normal afterwards.
		WindowState = WindowState.Normal;
	}

	public void Reset()
	{
		lblNumber.Content = "";
		lblCallerData.Content = "";
		// Answer is re-enabled here because its click handler disables it.
		BtnCallAnswer.IsEnabled = true;
		_velrinexCallId = string.Empty;
	}

	public void ShowNumber(string number)
	{
		Log.Info(this, "Showing number '" + number + "'", method: nameof(ShowNumber));
		lblNumber.Content = number;
	}

	/// <summary>
	/// Item2 is the call record id that the Velrinex button passes on.
	/// </summary>
	public void ShowContact((Contact, string) data)
	{
		// GetCallerInformations rebuilds the text on each call, once for the log and once for the
		// label.
		Log.Info(this, "Showing contact '" + data.Item1.GetCallerInformations() + "'", method: nameof(ShowContact));
		lblCallerData.Content = data.Item1.GetCallerInformations();
		_velrinexCallId = data.Item2;
	}

	private void BtnCallAnswer_Click(object sender, RoutedEventArgs e)
	{
		Log.Info(this, "CallAnswer", method: nameof(BtnCallAnswer_Click));
		// Disabled so that repeated clicks cannot answer again before Reset.
		BtnCallAnswer.IsEnabled = false;
		OnCallAnswer?.Invoke(lblNumber.Content?.ToString());
	}

	private void BtnCallDrop_Click(object sender, RoutedEventArgs e)
	{
		Log.Info(this, "CallDrop", method: nameof(BtnCallDrop_Click));
		// Minimizing first runs the StateChanged handler, which hides the window; then the drop
		// event is raised.
		WindowState = WindowState.Minimized;
		OnCallDrop?.Invoke(lblNumber.Content?.ToString());
	}

	private void BtnVelrinex_Click(object sender, RoutedEventArgs e)
	{
		Log.Info(this, "VelrinexCallOpen '" + _velrinexCallId + "'", method: nameof(BtnVelrinex_Click));
		OnOpenVelrinexCall?.Invoke(_velrinexCallId);
	}
}
