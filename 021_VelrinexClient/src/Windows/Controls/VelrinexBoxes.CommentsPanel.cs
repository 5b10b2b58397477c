/*
 * A vertical stack panel nested in VelrinexBoxes that holds what is needed to show comments: the
 * desktop, a server connector, the owning news panel and news box, and the box, record and
 * database object identifiers. The constructor stores all of these, and the three identifier
 * properties can be reassigned later. None of the shown code reads or checks them.
 */
using System.Data.Common;
using System.Windows.Controls;

using Dx = DevExpress.Xpf.Core;
using Sys = System.Collections.Generic;
using Mail = System.Net.Mail;

using Velrinex.Database;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexBoxes : UserControl, IDesktop, IDatabaseObjectContainer
    {

        public partial class CommentsPanel : StackPanel
        {
            /// <summary>
            /// Identifiers kept as plain strings; the setters store whatever they get, with no
            /// check for null or empty.
            /// </summary>
            private string boxGuidValue;
            private string recordGuidValue;
            private string databaseObjectNameValue;
            /// <summary>
            /// References handed in by the constructor; being readonly, they stay fixed for the
            /// panel's lifetime.
            /// </summary>
            private readonly News newsBox;
            private readonly NewsPanel newsPanel;
            private readonly IServerConnector serverConnector;
            private readonly VelrinexDesktop desktop;

            /// <summary>
            /// Private shorthand that returns the same references as the fields.
            /// </summary>
            private IServerConnector Connector => this.serverConnector;
            private VelrinexDesktop Desktop => this.desktop;

            public string BoxGUID
            {
                get => this.boxGuidValue;
                set
                {
                    this.boxGuidValue = value;
                }
            }

            public string RecordGUID
            {
                get => this.recordGuidValue;
                set
                {
                    this.recordGuidValue = value;
                }
            }

            public string DatabaseObjectName
            {
                get => this.databaseObjectNameValue;
                set
                {
                    this.databaseObjectNameValue = value;
                }
            }



            /// <summary>
            /// Identifiers go through the public setters, while the other references go straight
            /// into the readonly fields; nothing is validated.
            /// </summary>
            public CommentsPanel(VelrinexDesktop desktop, IServerConnector connector, NewsPanel newsPanel, 
                                    News news, string boxGuid, string databaseObjectName, string recordGuid)
            {
                // Children stack top to bottom.
                this.Orientation = System.Windows.Controls.Orientation.Vertical;

                this.desktop = desktop;
                this.serverConnector = connector;
                this.BoxGUID = boxGuid;
                this.DatabaseObjectName = databaseObjectName;
                this.RecordGUID = recordGuid;
                this.newsPanel = newsPanel;
                this.newsBox = news;
            }

        }
    }
}
