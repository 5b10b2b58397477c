using System;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Database;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexBoxes : UserControl, IDesktop, IDatabaseObjectContainer
    {

        public sealed partial class News : Border
        {
            /// <summary>
            /// Fire-and-forget async void: an exception thrown after an await is not returned to
            /// the caller.
            /// </summary>
            private async void Show()
            {
                IServerObject serverObject = await this.connector.GetObjectAsync(this.DatabaseObjectName);
                // An empty server object means no record exists yet, so one is created instead of
                // opened.
                if (serverObject.IsEmpty)
                {
                    await this.connector.CreateRecordAsync(this.desktop, this.DatabaseObjectName, this.RecordGuid);
                }
                else
                {
                    // The object name is passed twice, as both arguments.
                    VelrinexObject databaseObject = new(this.DatabaseObjectName, this.DatabaseObjectName,
                        this.connector.GetProperties(this.DatabaseObjectName), true, this.RecordGuid);
                    await this.desktop.ShowObjectAsync(databaseObject);
                }
            }
        }

        public sealed class Comment : Border
        {
        }
    }
}
