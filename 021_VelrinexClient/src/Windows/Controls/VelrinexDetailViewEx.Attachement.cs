using System;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Grid = System.Windows.Controls.Grid;
using LogLevel = Common.Logging.LogLevel;

namespace Velrinex.Client.Windows.Controls;

#region CRM

public partial class VelrinexDetailViewEx
{
    /// <summary>
    ///     A special editor to upload attachments.
    /// </summary>
    public partial class Attachment : Grid
    {
        /// <summary>
        ///     Loads the server object behind the attachment and checks whether it is valid.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> TryGetFileKeyFromObject()
        {
            // The result is used only for its validity; the object itself is discarded.
            var serverObject = await owner.Connector.SecuredLoadObjectAsync(FileKey);

            if (serverObject.IsValid())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        ///     Reloads the attachment in the background and logs any failure.
        /// </summary>
        public async void UpdateUiFromServerObject()
        {
            try
            {
                // async void means nothing awaits this method, so the catch below is the only
                // place its exceptions get handled.
                await owner.LoadingIndicator.RunAsync(LoadAsync, true);
            }
            catch (Exception exception)
            {
                // Without this catch, a failed load would escape the async void method and reach
                // the dispatcher as an unhandled exception.
                this.Log(exception, null, true, LogLevel.Error, "Updating the attachment failed.");
            }
        }
    }
}

#endregion
