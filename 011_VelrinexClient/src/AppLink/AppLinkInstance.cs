/*
 * Routes an incoming link to a client window that is already running, and lets a running client
 * receive such links. Running clients are found by process name and a non-empty window title. A
 * link goes to the client whose title contains the link's server and port. Failing that, it goes
 * to one where the text before the first colon of the link and of the title pair an IP address
 * with a host name that resolves to it. Delivery uses a named pipe named after the receiving
 * process id, which Listen opens in that process.
 */
using Velrinex.Client.Windows.Controls.DefaultControls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Windows;

namespace Velrinex.Client.AppLink
{
    public partial class AppLinkInstance
    {
        /// <summary>
        /// With no running instance nothing is sent; one instance is checked directly, and with
        /// several the first match in process order wins.
        /// </summary>
        public void DispatchUriToRunningInstances(string uri)
        {
            List<Process> currentProcs = GetAllRunningInstances().ToList();

            if (currentProcs.Count == 1)
            {
                string incomingServer = GetServerAddress(uri);
                string currentTitle = currentProcs[0].MainWindowTitle;

                // Case-insensitive substring test, so a server "srv:8080" matches a title
                // containing "SRV:8080".
                if (currentTitle.ToLower().Contains(incomingServer.ToLower()))
                {
                    int pipeId = currentProcs[0].Id;
                    // The pipe name is the process id as text, the same name Listen opens in that
                    // process.
                    NamedPipe<string>.Send(pipeId.ToString(), uri);


                    return;
                }

                // Only the text before the first colon is compared. The link part becomes
                // HandleIPAppLinks's source and the title part its target, so a forwarded link has
                // the link's text replaced by the window's.
                string target = uri.Split(':', StringSplitOptions.None)[0];
                string source = currentTitle.Split(':', StringSplitOptions.None)[0];
                int processId = currentProcs[0].Id;

                HandleIPAppLinks(target, source, processId.ToString(), uri);
                return;
            }

            if (currentProcs.Count > 1)
            {
                string incomingServer = GetServerAddress(uri);

                // Processes are enumerated again rather than reusing currentProcs. Each process
                // gets the title test and then the IP mapping, so an earlier process that passes
                // the mapping wins over a later one whose title matches.
                foreach (Process proc in GetAllRunningInstances())
                {
                    if (proc.MainWindowTitle.ToLower().Contains(incomingServer.ToLower()))
                    {
                        int pipeId = proc.Id;
                        NamedPipe<string>.Send(pipeId.ToString(), uri);
                        return;
                    }

                    string target = uri.Split(':', StringSplitOptions.None)[0];
                    string source = proc.MainWindowTitle.Split(':', StringSplitOptions.None)[0];
                    int processId = proc.Id;

                    if (HandleIPAppLinks(target, source, processId.ToString(), uri))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when exactly one side parses as an IP address and the name side
        /// resolves to it; two IPs or two names are never handled. Any exception, such as a failed
        /// DNS lookup, is logged with the base code plus 20 and yields false.
        /// </summary>
        private bool HandleIPAppLinks(string source, string target, string pipeName, string uri)
        {
            bool handled = false;

            try
            {
                bool sourceIsIP = IsIPAddress(source);
                bool targetIsIP = IsIPAddress(target);
                // Every occurrence of source is replaced, before it is known which side is the IP.
                string forwardedUri = uri.Replace(source, target);

                if (sourceIsIP && !targetIsIP)
                {
                    handled = SendUriToRunningInstance(source, target, pipeName, forwardedUri);
                }
                else if (!sourceIsIP && targetIsIP)
                {
                    // The IP goes first in both branches, so SendUriToRunningInstance resolves the
                    // name side.
                    handled = SendUriToRunningInstance(target, source, pipeName, forwardedUri);
                }
            }
            catch (Exception ex)
            {
                LogError(this, Exceptions.EXCEPTION_BASE_CODE_CLIENT_APP_LINK_DISPATCHER + 20, ex, Exceptions.PARAM_SUBSYSTEM_UI);
            }

            return handled;
        }

        /// <summary>
        /// The DNS lookup blocks and can throw; HandleIPAppLinks catches and logs that.
        /// </summary>
        private bool SendUriToRunningInstance(string first, string second, string pipeName, string uri)
        {
            // Ordinal, case-sensitive comparison, or the name in second resolves to the IP in first.
            if (first == second || Dns.GetHostAddresses(second).Any(a => a.ToString() == first))
            {
                NamedPipe<string>.Send(pipeName, uri);
                return true;
            }

            return false;
        }

        public IEnumerable<Process> GetAllRunningInstances()
        {
            // The name check is a case-sensitive substring match, and processes with an empty main
            // window title are left out.
            return Process.GetProcesses().Where(proc => proc.ProcessName.Contains("VelrinexClientNet") && proc.MainWindowTitle != "");
        }

        /// <summary>
        /// Keeps the pipe that receives the links other copies send to this one.
        /// </summary>
        private static NamedPipe<string> listener;

        /// <summary>
        /// Receives links on the pipe named after this process (the name
        /// DispatchUriToRunningInstances sends to) and brings the main window to the front.
        /// </summary>
        public static void Listen()
        {
            listener = new NamedPipe<string>(Process.GetCurrentProcess().Id.ToString());
            listener.OnRequest += uri =>
            {
                UriHandler.HandleUri(uri);
                // Activation goes through the UI dispatcher, and the null-conditional access skips
                // it when there is no application or main window.
                Application.Current?.Dispatcher.Invoke(() => Application.Current.MainWindow?.Activate());
            };
            listener.Start();
        }

        /// <summary>
        /// Hands the link to the running copy that serves its server.
        /// </summary>
        public void SendBringToForeground(string uri)
        {
            DispatchUriToRunningInstances(uri);
        }

        private static string GetServerAddress(string uri)
        {
            // Strips the scheme, then keeps the server with its port, which is the text matched
            // against window titles.
            return UriHandler.GetServerWithPort(UriHandler.RemoveUriScheme(uri));
        }

        private static bool IsIPAddress(string text)
        {
            return IPAddress.TryParse(text, out _);
        }

        private static void LogError(object sender, int code, Exception ex, string subsystem)
        {
            // The logged message is the subsystem text, a space, then the numeric code.
            sender.LogError($"{subsystem} {code}", ex);
        }

        /// <summary>
        /// Returns the chosen process id as text, or an empty string when the dialog is not
        /// confirmed.
        /// </summary>
        public string ShowInstanceChooser(IEnumerable<Process> items)
        {
            List<string> strItems = items.Select(p => p.Id.ToString()).ToList();
            List<string> itemsToShow = strItems.Select(id => "Instance " + id).ToList();
            WindowListViewInput wlvi = new WindowListViewInput("Select Instance:", "Munxio", itemsToShow);

            if (wlvi.DisplayWindow().Value == true)
            {
                // The index fits strItems because both lists keep the same order, one label per
                // id.
                return strItems[wlvi.GetIndex()];
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
