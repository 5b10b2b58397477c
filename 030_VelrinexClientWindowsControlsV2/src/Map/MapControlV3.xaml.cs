/*
 * Hosts a map page in a WebView2 and drives it from C# by building JavaScript calls from
 * MapCommand values. Loading and calling are tied together by PageLoadLock: LoadSourceHtml takes
 * its single slot before navigating, the navigation-completed handler gives it back, and callers
 * that find it taken wait for the slot and hand it back at once, using it as a "page loaded"
 * signal. Every map action goes through InvokeScriptAsync, which checks the page's init state
 * before calling InvokeFunctionAsync. CurrentLocationPin is remembered so the current location can
 * be shown again when a jump is not handled.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Map;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Model;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Logging.Utils;
using Velrinex.Client.Windows.Helpers;
using Newtonsoft.Json;
using WebBrowserScripting;
using LogLevel = Common.Logging.LogLevel;

namespace Velrinex.Client.Windows.ControlsV2.Map {
  public partial class MapControlV3 : UserControl {
    #region Fields
    private MapPin currentLocationPin;
    #endregion

    #region PublicProperties
    public MapPin CurrentLocationPin {
      get => this.currentLocationPin;
      set {
        this.currentLocationPin = value;
      }
    }

    #endregion

    #region privateProperties
    private bool InitDone { get; set; }

    /// <summary>
    /// True when the last jump script ran; while false, the current location pin's label is sent
    /// instead.
    /// </summary>
    private bool HandleInvoke { get; set; }

    /// <summary>
    /// One slot: taken while a page navigation is in progress, free otherwise.
    /// </summary>
    private SemaphoreSlim PageLoadLock { get; } = new SemaphoreSlim(1, 1);
    #endregion

    public MapControlV3() {
      InitializeComponent();
    }

    private void Webview_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e) {
      this.Log(Cons.M3, 10);

      // Releasing only when the slot is taken keeps the count at one, since releasing a full
      // SemaphoreSlim(1, 1) throws SemaphoreFullException.
      if (this.PageLoadLock.CurrentCount == 0) {
        this.PageLoadLock.Release();
      }
    }

    private void LoadSourceHtml(string v) {
      string directory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
      string source = Path.Combine($"{directory}{Path.DirectorySeparatorChar}{v}");
      string html = File.ReadAllText(source);
      this.Log(Cons.M3, 20);
      // Wait(0) takes the slot without blocking; if it is already taken, navigation still goes
      // ahead.
      this.PageLoadLock.Wait(0);
      this.webview.NavigateToString(html);
    }

    /// <summary>
    /// This method should be called to actually load the page after the 
    /// WebView 2 is properly loaded
    /// </summary>
    public void LoadPage() {
      if (this.webview != null) {
        this.LoadSourceHtml("Map.V3/test5.html");
      }
    }

    /// <summary>
    /// Runs after the WebView2 control is in the tree, so the core can be created and the page
    /// loaded, then shows the current location once navigation completes. Exceptions are logged,
    /// not rethrown, because this is an async void handler.
    /// </summary>
    private async void webview_Loaded(object sender, RoutedEventArgs e) {
      try {
        this.Log(Cons.M3, 30);
        await this.EnsureWebViewReadyAsync();
        this.Log(Cons.M3, 35);

        // The slot was taken by LoadPage; waiting and releasing at once blocks until navigation
        // completes without keeping the slot.
        if (this.PageLoadLock.CurrentCount == 0) {
          await this.PageLoadLock.WaitAsync();
          this.PageLoadLock.Release();
        }

        this.Log(Cons.M3, 40);

        if (!this.HandleInvoke) {
          GeoPoint point = this.CurrentLocationPin.Location as GeoPoint;
          this.JumpToPosition(point.Latitude, point.Longitude);

          if (!this.HandleInvoke) {
            TaskExtension.ResultOnUi(this.InvokeScriptAsync(MapCommand.SetCurrentLatLngAddressAndLabel, new object[] { point.Latitude, point.Longitude, this.CurrentLocationPin.PinLabel, this.CurrentLocationPin.PinDescription }, this.webview));
          }
        }

        this.Log(Cons.M3, 50);
      } catch (Exception ex) {
        this.Log(ex, null, false, LogLevel.Error);
      }
    }

    private async Task EnsureWebViewReadyAsync() {
      await this.webview.EnsureCoreWebView2Async(null);
      this.webview.CoreWebView2.Settings.AreDevToolsEnabled = false;
      this.webview.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
      this.LoadPage();
    }

    /// <summary>
    /// While the page is loading, the calls are queued on a thread-pool task that waits for the
    /// slot and then runs them on the UI dispatcher, so this method returns before they run.
    /// </summary>
    public void JumpToPosition(double latitude, double longitude) {
      this.Log(Cons.M3, $"{nameof(this.JumpToPosition)}{Cons.M3} lat = {latitude} lng = {longitude}");

      if (this.PageLoadLock.CurrentCount == 0) {
        this.Log(Cons.M3, 90);

        Task.Run(async delegate {
          await this.PageLoadLock.WaitAsync();
          this.PageLoadLock.Release();

          // Dispatcher.Invoke with an async lambda returns that lambda's Task, which is awaited so
          // the second script runs after the first.
          await Application.Current.Dispatcher.Invoke(
            async () => {
              this.HandleInvoke = await this.InvokeScriptAsync(MapCommand.JumpToPosition, new object[] { latitude, longitude }, this.webview);

              // Falls back to labelling the stored current location when the jump returned false.
              if (!this.HandleInvoke && this.CurrentLocationPin?.Location is GeoPoint point) {
                await this.InvokeScriptAsync(MapCommand.SetCurrentLatLngAddressAndLabel, new object[] { point.Latitude, point.Longitude, this.CurrentLocationPin.PinLabel, this.CurrentLocationPin.PinDescription }, this.webview);
              }
            });
        });

        return;
      }

      this.HandleInvoke = TaskExtension.ResultOnUi(this.InvokeScriptAsync(MapCommand.JumpToPosition, new object[] { latitude, longitude }, this.webview));

      if (!this.HandleInvoke && this.CurrentLocationPin?.Location is GeoPoint current) {
        TaskExtension.ResultOnUi(this.InvokeScriptAsync(MapCommand.SetCurrentLatLngAddressAndLabel, new object[] { current.Latitude, current.Longitude, this.CurrentLocationPin.PinLabel, this.CurrentLocationPin.PinDescription }, this.webview));
      }
    }

    public void ClearAllPins() {
      TaskExtension.ResultOnUi(this.InvokeScriptAsync(MapCommand.DeleteMarkers, null, this.webview));
    }

    public MapPin AddPin(GeoPoint geoPoint, string label, string description) {
      TaskExtension.ResultOnUi(this.InvokeScriptAsync(MapCommand.AddMarker, new object[] { geoPoint.Latitude, geoPoint.Longitude, label, description }, this.webview));

      return new MapPin(geoPoint, label, description);
    }

    public MapPin AddPin(GeoPoint geoPoint, string label, string description, bool isCurrentLocation) {
      TaskExtension.ResultOnUi(this.InvokeScriptAsync(MapCommand.AddMarker, new object[] { geoPoint.Latitude, geoPoint.Longitude, label, description }, this.webview));

      if (isCurrentLocation) {
        TaskExtension.ResultOnUi(this.InvokeScriptAsync(MapCommand.ShowCurrentLocation, new object[] { geoPoint.Latitude, geoPoint.Longitude, label, description }, this.webview));
      }

      return new MapPin(geoPoint, label, description);
    }

    /// <summary>
    /// The pin is stored and returned at once, even when the script is still waiting for the page
    /// to load.
    /// </summary>
    public MapPin AddCurrentLocationPin(GeoPoint geoPoint, string label, string description) {
      if (this.PageLoadLock.CurrentCount == 0) {
        this.Log(Cons.M3, 90);

        Task.Run(async delegate {
          await this.PageLoadLock.WaitAsync();
          this.PageLoadLock.Release();

          await Application.Current.Dispatcher.Invoke(
            async () => {
              await this.InvokeScriptAsync(MapCommand.ShowCurrentLocation, new object[] { geoPoint.Latitude, geoPoint.Longitude, label, description }, this.webview);
            });
        });
      } else {
        TaskExtension.ResultOnUi(this.InvokeScriptAsync(MapCommand.ShowCurrentLocation, new object[] { geoPoint.Latitude, geoPoint.Longitude, label, description }, this.webview));
      }

      this.CurrentLocationPin = new MapPin(geoPoint, label, description);
      return this.CurrentLocationPin;
    }

    /// <summary>
    /// Returns false without calling when the control is not loaded, when the page is not
    /// initialised and the command requires init, or on InvalidOperationException; other exceptions
    /// are logged and rethrown.
    /// </summary>
    private async Task<bool> InvokeScriptAsync(MapCommand function, object[] parameters, WebView2 wv) {
      try {
        if (!wv.IsLoaded) {
          this.Log(Cons.M3, 250);
          return false;
        }

        var method = this.ToJavaFunctionName(function);
        this.Log(Cons.M3, $"{method} 270");

        if (await this.IsInitDoneAsync()) {
          if (parameters != null) {
            await this.InvokeFunctionAsync(method, parameters);
          } else {
            await this.InvokeFunctionAsync(method, Array.Empty<object>());
          }

          this.Log(Cons.M3, $"{method} 300");
          return true;
        }

        // Commands that do not require init may still run before the page reports init done.
        if (function.RequiresInit()) {
          this.Log(Cons.M3, $"{method} 280");
          return false;
        }

        this.Log(Cons.M3, 290);
        await this.InvokeFunctionAsync(method, parameters);
        this.Log(Cons.M3, $"{method} 300");
        return true;
      } catch (InvalidOperationException ex) {
        Log.Warn(typeof(ScriptInvoker), ex);
        this.Log(Cons.M3, "arrghhhhhhhhhhhhhhhhhhhhh");
        return false;
      } catch (Exception ex) {
        Log.Error(typeof(ScriptInvoker), ex);
        this.Log(Cons.M3, "arrghhhhhhhhhhhhhhhhhhhhh");
        throw;
      }
    }

    /// <summary>
    /// Lowercases only the first letter, so JumpToPosition becomes jumpToPosition.
    /// </summary>
    private string ToJavaFunctionName(MapCommand function) {
      string name = function.ToString();
      char first = char.ToLower(name[0]);
      return first.ToString() + name.Substring(1);
    }

    /// <summary>
    /// Only a true result is cached, so the page is asked again on each call until it reports init
    /// done.
    /// </summary>
    private async Task<bool> IsInitDoneAsync() {
      if (!this.InitDone) {
        string result = await this.InvokeFunctionAsync(this.ToJavaFunctionName(MapCommand.IsInitDone), Array.Empty<object>());
        // ExecuteScriptAsync returns the result as JSON, so a JavaScript boolean true comes back
        // as the text true, while the string "true" would come back with quotes and not match.
        this.InitDone = result == "true";
      }

      return this.InitDone;
    }

    private async Task<string> InvokeFunctionAsync(string functionName, params object[] parameters) {
      string call = functionName + "(";
      // Each argument is formatted with the invariant culture and then written as a JSON string
      // literal, so jumpToPosition(52.5, 13.4) becomes jumpToPosition("52.5","13.4"), with no
      // comma decimal separator and quotes in labels escaped.
      for (int i = 0; i < parameters.Length; i++) {
        call +=
          JsonConvert.ToString(Convert.ToString(parameters[i], CultureInfo.InvariantCulture)) +
          $"{(i >= parameters.Length - 1 ? "" : ",")}";
      }

      call += ")";

      string result = await this.webview.ExecuteScriptAsync(call);

      return result;
    }
  }
}
