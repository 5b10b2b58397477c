/*
 * Holds process-wide login state in static members: a shared cancellation token that is cancelled
 * when a logout begins, a forced-logoff flag, and a check for whether a given exception should be
 * suppressed.
 */
using Velrinex.Database;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.ServerConnector.Exceptions;
using Velrinex.Client.Windows.Wpf.Localization;

using System;
using System.Threading;


namespace Velrinex.Client.Windows.Basics;

public abstract class LoginManager {

  public static CancellationTokenSource TokenSource = new CancellationTokenSource();

  private static bool _isLogoutHappening = false;


  public static bool IsLogoutHappening {
    get { return _isLogoutHappening; }
    // Only a false-to-true change cancels the current token; any other assignment, including true
    // while already true, swaps in a fresh uncancelled source, so holders of the old token keep
    // their state.
    set {
      if (value == true && _isLogoutHappening != value) {
        TokenSource.Cancel();
      } else {
        TokenSource = new CancellationTokenSource();
      }
      _isLogoutHappening = value;
    }
  }


  private static bool _forcedLogoff = false;
  public static bool ForcedLogoff {
    get { return _forcedLogoff; }
    set { _forcedLogoff = value; }
  }

  public static bool IsExceptionSuppressed (Exception exp) {
    // Only a NoNetworkAvailableException raised while the current connector is a
    // MockServerConnection can be suppressed; the language settings flag then decides.
    if (!(exp is NoNetworkAvailableException) || !(ServerConnector.CurrentConnector is MockServerConnection)) {
      return false;
    } else {
      return ClientSettings.TextLang.IsExceptionSupressed;
    }
  }
}
