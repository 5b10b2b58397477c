/*
 * Lets only one caller at a time run the recovery dialogue and reconnect after a network error;
 * callers that failed meanwhile reuse that outcome. HandleNetworkException counts active callers
 * in pendingNetworkErrors. It returns Bypassed early when bypassing applies or WaitForSemaphore is
 * off, and otherwise queues on a one-slot semaphore. The first caller of a batch asks the assigned
 * handler for Recover or Logout, retries ReconnectHandler until it succeeds or logout is chosen,
 * and stores the result in networkStateForTasks. Callers that acquire the semaphore afterwards
 * return that stored result. All handlers are public fields the application assigns.
 */
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Localization;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.ServerConnector
{
    public class NetworkErrorManager
    {
        /// <summary>
        /// Answer a SocketErrorDelegate gives: Recover makes the manager call ReconnectHandler and
        /// ask again if that fails, Logout ends handling through LogoutHandler.
        /// </summary>
        public enum ClientResponse { Recover, Logout }
        public delegate ClientResponse SocketErrorDelegate(Exception e);

        public delegate Task<bool> ReconnectDelegate();
        public delegate void LogoutDelegate();
        public delegate void WaitForSempaphoreDelegate(int pendingErrors, SemaphoreSlim semaphore);
        /// <summary>
        /// if set ignores all other error handlers, if return true
        /// </summary>
        public delegate bool IgnoreErrorsDelegate();  
        
        /// <summary>
        /// Bypassed means no handling ran; Unhandled is returned when
        /// NetworkNotAvailableErrorHandler is null or the handler answers something other than
        /// Recover or Logout.
        /// </summary>
        public enum Result { Recovered, Bypassed, Logout, Unhandled };

        public static NetworkErrorManager Instance = new NetworkErrorManager();
        
        public SocketErrorDelegate NetworkNotAvailableErrorHandler;
        public SocketErrorDelegate NetworkConnectionCorruptedErrorHandler;
        public ReconnectDelegate ReconnectHandler;

        public LogoutDelegate LogoutHandler;

        public IgnoreErrorsDelegate IgnoreErrorsHandler;

        public bool WaitForSemaphore { get; set; }

        /// <summary>
        /// True while ReconnectHandler runs, so errors raised by the reconnect itself return at
        /// once instead of waiting on the semaphore the running handling holds; otherwise
        /// IgnoreErrorsHandler decides.
        /// </summary>
        public bool BypassDefaultErrorhandling
        {
            get
            {
                if (reconnecting)
                    return true;
                if (IgnoreErrorsHandler != null)
                {
                    return IgnoreErrorsHandler();
                }

                return false;
            }
        }
            

        /// <summary>
        /// Set by a call with unrecoverable true; while set, the corrupted-connection handler is
        /// asked instead of the not-available one, and a successful reconnect or a logout clears
        /// it.
        /// </summary>
        public bool UnrecoverableErrorEncountered { get; private set; } = false;

        SemaphoreSlim reconnectSemaphore = new SemaphoreSlim(1,1); //semaphore is used to prevent multiple errorhandling in parallel, by pausing other tasks
        /// <summary>
        /// Starts at -1 so the first concurrent error counts as 0; each call increments on entry
        /// and decrements on every exit, e.g. two overlapping errors give 0 and 1, and the count
        /// returns to -1 once both finish.
        /// </summary>
        int pendingNetworkErrors = -1;
        public bool PendingErrorhandlers
        {
            get { return pendingNetworkErrors >= 0; }
        }
        
        Result? networkStateForTasks; //if network connection should be  restored, get the results for all pending taks 
        bool reconnecting;

        public async Task<Result> HandleNetworkException(Exception networkException, bool unrecoverable = false)
        {   
            pendingNetworkErrors++;
            Log.Error(this, $"(retry {pendingNetworkErrors}) networkmanager notices new network error: {networkException.Message}", networkException, "db-connection");

            if (unrecoverable)
            {
                UnrecoverableErrorEncountered = true;
            }
            if (BypassDefaultErrorhandling)
            {
                Log.Info(this, $"(retry {pendingNetworkErrors}) networkmanager notices new network error: {networkException.Message} but bypassed", null, "db-connection");
                pendingNetworkErrors--;
                return Result.Bypassed;
            }

            // Only the first call of a batch clears the shared result, so callers queued behind a
            // running handling still see its outcome.
            if (pendingNetworkErrors <= 0)
                networkStateForTasks = null;

            if (!WaitForSemaphore)
            {
                Log.Info(this, $"(retry {pendingNetworkErrors}) networkmanager notices new network error: {networkException.Message}", null, "db-connection");
                pendingNetworkErrors--;
                return Result.Bypassed;
            }

            if (pendingNetworkErrors > 0)
                Log.Debug(this, $"(retry {pendingNetworkErrors}) wait for running errorhandling", null, "db-connection");
            await reconnectSemaphore.WaitAsync();
            if (pendingNetworkErrors > 0)
                Log.Debug(this, $"(retry {pendingNetworkErrors}) running errorhandling finished", null, "db-connection");

            // A caller queued behind a finished handling returns its Recovered or Logout result
            // without asking the handlers again, and must release the semaphore here because it
            // returns before the try/finally.
            if (networkStateForTasks.HasValue)
            {
                Log.Info(this, $"(retry {pendingNetworkErrors}) wait for connection restoring finished, error: {networkException.Message}", null, "db-connection");
                Log.Debug(this, $"released reconnecting with retry {pendingNetworkErrors}, error: {networkException.Message}", null, "db-connection");
                reconnectSemaphore.Release();
                pendingNetworkErrors--;
                return networkStateForTasks.Value;
            }

            Log.Info(this, $"network error, retry {pendingNetworkErrors}, error: {networkException.Message}", null, "db-connection");

            try
            {
                if (NetworkNotAvailableErrorHandler == null)
                    return Result.Unhandled;

                // wait for network/api recovery
                ClientResponse response;
                // Repeats while the handler answers Recover and reconnecting fails or no
                // ReconnectHandler is set, so the handler is asked again after each failed
                // attempt.
                do
                {
                    if (UnrecoverableErrorEncountered)
                        response = NetworkConnectionCorruptedErrorHandler(networkException);
                    else
                        response = NetworkNotAvailableErrorHandler(networkException);

                    if (response == ClientResponse.Recover)
                    {
                        Log.Info(this, $"(retry {pendingNetworkErrors}) try to reconnect", null, "db-connection");

                        // Versuche die Verbindung zum Server wiederherszustellen
                        bool reconnected = false;
                        if (ReconnectHandler != null)
                        {
                            reconnecting = true;
                            reconnected = await ReconnectHandler();
                            reconnecting = false;
                        }

                        if (reconnected)
                        {
                            Log.Info(this, $"(retry {pendingNetworkErrors}) connection restored", null, "db-connection");
                            UnrecoverableErrorEncountered = false;
                            networkStateForTasks = Result.Recovered;
                            return networkStateForTasks.Value;
                        }
                    }
                    else if (response == ClientResponse.Logout)
                    {
                        Log.Info(this, $"(retry {pendingNetworkErrors}) logout", null, "db-connection");
                        LogoutHandler?.Invoke();
                        UnrecoverableErrorEncountered = false;
                        networkStateForTasks = Result.Logout;
                        return networkStateForTasks.Value;
                    }
                }
                while (response == ClientResponse.Recover);

                return Result.Unhandled;
            }
            finally
            {
                // Runs on every exit from the try, including the null-handler return, so the
                // semaphore is released and the count decremented once per handling call.
                Log.Debug(this, $"released reconnecting with retry {pendingNetworkErrors}, error: {networkException.Message}", null, "db-connection");
                reconnectSemaphore.Release();
                reconnecting = false;
                pendingNetworkErrors--;
            }
        }
    }
}
