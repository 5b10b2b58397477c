/*
 * Decides which process owns the TAPI line by keeping a "serverConnection|UTC timestamp" token in
 * the current user's registry under SOFTWARE\Velrinex\Tapi, in the value "owner". Init records
 * this instance's server connection, tries to claim ownership, and starts a loop that reruns
 * GetOwnerShip every minute until ShutDown cancels it. A claim is refused only while another
 * connection's token is under two minutes old, so a stopped owner is taken over once its token
 * ages out. Every check raises OwnerShipChecked with its result.
 */
using Microsoft.Win32;
using Velrinex.Client.Common.Logging;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.TelephonyIntegration
{
    internal class TapiLineOwner
    {
        private readonly object _sync = new object();
        /// <summary>
        /// The renewal runs every minute, so a running owner's token stays about one minute old,
        /// under this two-minute limit.
        /// </summary>
        private const double ValidMinutes = 2;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private string _serverConnection;
        
        public event Action<bool> OwnerShipChecked;

        public const string RegSubKey = @"SOFTWARE\Velrinex\Tapi";
        public const string RegValue = "owner";

        public bool Init(string serverConnection)
        {
            // This must be set before GetOwnerShip, which both compares against this value and
            // writes it.
            _serverConnection = serverConnection;

            var retVal = GetOwnerShip();
            RenewOwnerShip();

            return retVal;
        }

        private void RenewOwnerShip()
        {
            // Each cycle schedules the next by calling RenewOwnerShip inside the continuation, so
            // the chain ends only when the token source is cancelled. The resulting exception is
            // swallowed by the empty catch.
            Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(TimeSpan.FromMinutes(1), _cancellationTokenSource.Token)
                        .ContinueWith(x =>
                        {
                            var retVal = GetOwnerShip();
                            Log.Info(this, $"Renew OwnerShip succeeded: '{retVal}'");
                            RenewOwnerShip();
                        }, _cancellationTokenSource.Token);
                }
                catch (Exception)
                {
                }
            });
        }

        public bool GetOwnerShip()
        {
            var owner = ReadOwnerShip();

            // A refusal requires both conditions, so an empty value, this instance's own
            // connection, or a token at least two minutes old all lead to writing a fresh token.
            // Example: another connection's token from 90 seconds ago gives 1.5 minutes, under 2,
            // so the claim is refused; at 2.5 minutes it is claimed.
            if (HasSomeBodyElseOwnerShip(owner) && IsExistingOwnerShipValid(owner))
            {
                FireEventOwnerShipChecked(false);
                return false;
            }

            var retVal = SetOwnerShip();
            FireEventOwnerShipChecked(retVal);

            return retVal;
        }

        private string ReadOwnerShip()
        {
            return ExecSafe(() =>
            {
                object value = null;
                using (var key = Registry.CurrentUser.OpenSubKey(RegSubKey))
                {
                    value = key?.GetValue(RegValue);
                }

                // A missing key or value gives an empty string. If ExecSafe catches an exception
                // it returns null, which HasSomeBodyElseOwnerShip also treats as no owner.
                return value == null
                    ? String.Empty
                    : value.ToString();
            }, nameof(ReadOwnerShip));
        }

        private bool HasSomeBodyElseOwnerShip(string owner)
        {
            if (String.IsNullOrWhiteSpace(owner))
                return false;

            var retVal = ParseServerConnection(owner) != _serverConnection;

            Log.Info(this, $"owner: '{owner}' ownServerConnection: '{_serverConnection}' hasSomeBodyElseOwnerShip: '{retVal}'");

            return retVal;
        }

        private string ParseServerConnection(string owner)
        {
            // The text before the first '|' is compared with _serverConnection by ordinal string
            // equality.
            return owner.Split('|')[0];
        }

        private bool IsExistingOwnerShipValid(string owner)
        {
            var parsedDate = ParseTimeStamp(owner);

            var deltaTimeSpan = DateTime.UtcNow - parsedDate;
            var retVal = deltaTimeSpan.TotalMinutes < ValidMinutes;

            Log.Info(this, $"owner: '{owner}' has still ownerShip: '{retVal}'");
            return retVal;
        }

        private DateTime ParseTimeStamp(string owner)
        {
            // An owner value without '|' makes this index throw, and that exception leaves
            // GetOwnerShip uncaught. The timestamp is read with the current culture and compared
            // directly with DateTime.UtcNow.
            return DateTime.Parse(owner.Split('|')[1]);
        }

        private void FireEventOwnerShipChecked(bool hasOwnerShip)
        {
            OwnerShipChecked?.Invoke(hasOwnerShip);
        }

        private bool SetOwnerShip()
        {
            return ExecSafe(() =>
            {
                var token = GetOwnerToken();

                using (var key = Registry.CurrentUser.CreateSubKey(RegSubKey))
                {
                    key.SetValue(RegValue, token);
                }

                Log.Info(this, "Token written to registry: '" + token +"'");

                return true;
            }, nameof(SetOwnerShip));
        }

        private T ExecSafe<T>(Func<T> exec, [CallerMemberName] string memberName = "")
        {
            try
            {
                return exec.Invoke();
            }
            catch (Exception e)
            {
                Log.Info(this, $"Exception: {e}", method: memberName);
            }

            // default(T) is false for bool and null for string, so any failure reads as "not
            // owned" or "no owner".
            return default(T);
        }

        private string GetOwnerToken()
        {
            return _serverConnection + "|" + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        public void ShutDown()
        {
            // This is skipped when another connection holds the token, so that connection's claim
            // survives this shutdown. A missing key or value makes the delete throw inside
            // ExecSafe, where the exception is only logged.
            if (!HasSomeBodyElseOwnerShip(ReadOwnerShip()))
            {
                DeleteOwnerShip();
            }

            CancelCyclicRenew();
        }

        private void DeleteOwnerShip()
        {
            ExecSafe(() =>
            {
                using (var key = Registry.CurrentUser.OpenSubKey(RegSubKey, writable:true))
                {
                    key.DeleteValue(RegValue);
                }

                Log.Info(this, "OwnerShip removed from registry");

                return true;
            }, nameof(DeleteOwnerShip));
        }

        private void CancelCyclicRenew()
        {
            ExecSafe(() =>
            {
                _cancellationTokenSource?.Cancel();
                // Cancel stops a pending delay before the source is disposed.
                _cancellationTokenSource?.Dispose();
                Log.Info(this, "Cyclic OwnerShip renew cancelled");
                return true;
            }, nameof(CancelCyclicRenew));
        }
    }
}
