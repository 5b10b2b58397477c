using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client.Windows.ControlsV2.Web;

public partial class WebControl
{
    /// <summary>
    ///     Dictionary of HTTP-headers for subsequent requests
    /// </summary>
    private Dictionary<string, string>? _headers;

    /// <summary>
    ///     Host of our web service; only requests to this host get the headers
    /// </summary>
    /// <remarks>
    ///     Can be null while initializing.
    /// </remarks>
    private string _mapBaseUrl;

    /// <summary>
    ///     Semaphore for leightweight thread synchronization
    /// </summary>
    private SemaphoreSlim _semaphore = new SemaphoreSlim(0, 1);

    /// <summary>
    ///     Completes once initialization has released the semaphore; navigations requested before
    ///     then wait on it in turn
    /// </summary>
    private Task? _initialized;

    public WebControl()
    {
        InitializeComponent();
    }

    public bool NavigateToUrl(string uri,
        Dictionary<string, string>? headers = null)
    {
        // Stays false only if parsing the address or setting the source throws.
        bool result = false;

        _headers = headers;

        try
        {
            // A count of zero means initialization has not released yet; the navigation is then
            // repeated on this thread once it does, without blocking.
            if (_semaphore.CurrentCount == 0)
            {
                // Releasing again right away keeps the count at one, so later navigations pass
                // without waiting.
                _initialized ??= _semaphore.WaitAsync().ContinueWith(_ => _semaphore.Release());
                _initialized.ContinueWith(_ => NavigateToUrl(uri, headers), TaskScheduler.FromCurrentSynchronizationContext());
                return true;
            }

            // If the user tries to navigate to another location using this method, prepare for the next messages that hit us:
            this.DebugLog($"navigation to '{uri}': waiting, hiding this control");

            // let us determine what our web service url is
            Uri locationUri = new Uri(uri);

            _mapBaseUrl = locationUri.Host.Replace("www.", string.Empty);

            // Now we navigate:
            webview.Source = locationUri;

            // here we don't know yet if the navigation will succeed, so we return `true` for now.
            result = true;
        }
        catch (Exception ex)
        {
            this.LogError(ex);
        }

        return result;
    }

    /// <summary>
    /// Async void, so every failure must be caught here; nothing above can observe it.
    /// </summary>
    private async void webview_Loaded(object sender, RoutedEventArgs e)
    {
        try
        {
            this.DebugLog("creating the web view environment");

            string t = Path.Combine(AppContext.BaseDirectory, "WebView2");

            var cwvEnv =
                await Microsoft.Web.WebView2.Core.CoreWebView2Environment.CreateAsync(null,
                    t);

            // intercept the loading requests
            await this.webview.EnsureCoreWebView2Async(cwvEnv);
            // The filter "*" with All routes every request through OnWebResourceRequested, which
            // then picks the matching host.
            this.webview.CoreWebView2.Settings.AreDevToolsEnabled = false;
            this.webview.CoreWebView2.AddWebResourceRequestedFilter("*", Microsoft.Web.WebView2.Core.CoreWebView2WebResourceContext.All);
            this.webview.CoreWebView2.WebResourceRequested += OnWebResourceRequested;

            // free the semaphore
            _semaphore.Release();

            this.DebugLog("web view initialized");
        }
        catch (Exception ex)
        {
            this.LogError(ex, suppressRethrow: true);
        }
    }

    /// <summary>
    ///     This is called whenever a resource is requested.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    private void OnWebResourceRequested(
        object? sender,
        Microsoft.Web.WebView2.Core.CoreWebView2WebResourceRequestedEventArgs eventArgs)
    {
        if (_headers == null)
        {
            return;
        }

        string requestHost = new Uri(eventArgs.Request.Uri).Host.Replace("www.", string.Empty);

        // only requests to our own web service get the headers
        if (string.Equals(_mapBaseUrl, requestHost))
        {
            foreach (KeyValuePair<string, string> header in _headers)
            {
                // SetHeader replaces any existing header of the same name.
                eventArgs.Request.Headers.SetHeader(header.Key, header.Value);
            }
        }
    }
}
