/*
 * Defines the argument objects for the detail view's record and keyboard events, nested inside the
 * control. Each object bundles the context for one moment, such as a record being selected, a key
 * press before or after handling, data being shown, a record being saved or a field value being
 * set, along with a Handled flag that starts false. Constructors copy their arguments into public
 * settable properties, so a receiver can read any of them and also replace them. The types hold no
 * logic, and no method here reads Handled.
 */
using Newtonsoft.Json;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using METdl = Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Database;
using METypes = Velrinex.Types;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.IO;

using Microsoft.Win32;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx: UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
   {
        #region "**** Events ****"

        public partial class EventBeforeSelectRecord
        {
            public VelrinexDetailViewEx DetailView { get; set; }

            public cField Field { get; set; }

            public ServerConnectorDataTable ConnectorDataTable { get; set; }

            /// <summary>
            /// Plain settable flag, false until a receiver sets it; nothing in this class reads it.
            /// </summary>
            public bool Handled { get; set; } = false;

            /// <summary>
            /// The empty-string default is always overwritten, because the constructor assigns
            /// whatever filtertext it receives, null included.
            /// </summary>
            public string Filtertext { get; set; } = "";

            /// <summary>
            /// Arguments are stored as given, with no null checks.
            /// </summary>
            public EventBeforeSelectRecord(VelrinexDetailViewEx detailView, ServerConnectorDataTable connectorDataTable, cField field, string filtertext)
            {
                this.DetailView = detailView;
                this.ConnectorDataTable = connectorDataTable;
                this.Field = field;
                this.Filtertext = filtertext;
            }
        }

        public class EventBeforeKeyDown
        {
            public VelrinexDetailViewEx DetailView { get; set; }
            /// <summary>
            /// Holds the WPF key event arguments, which carry their own Handled property, separate
            /// from the Handled flag of this class.
            /// </summary>
            public System.Windows.Input.KeyEventArgs KeyEventArgs { get; set; }

            public bool Handled { get; set; } = false;

            public EventBeforeKeyDown(VelrinexDetailViewEx detailView, System.Windows.Input.KeyEventArgs keyEventArgs)
            {
                this.DetailView = detailView;
                this.KeyEventArgs = keyEventArgs;
            }
        }

        /// <summary>
        /// Has the same members as EventBeforeKeyDown; only the type differs, which lets a receiver
        /// tell the before and after phases apart.
        /// </summary>
        public class EventAfterKeyDown
        {
            public VelrinexDetailViewEx DetailView { get; set; }
            public System.Windows.Input.KeyEventArgs KeyEventArgs { get; set; }

            public bool Handled { get; set; } = false;

            public EventAfterKeyDown(VelrinexDetailViewEx detailView, System.Windows.Input.KeyEventArgs keyEventArgs)
            {
                this.DetailView = detailView;
                this.KeyEventArgs = keyEventArgs;
            }
        }
        public class EventAfterShowData
        {
            public VelrinexDetailViewEx DetailView { get; set; }

            public bool Handled { get; set; } = false;

            public EventAfterShowData(VelrinexDetailViewEx detailView)
            {
                this.DetailView = detailView;
            }
        }


        /// <summary>
        /// Unlike the view-related events, both save events carry only the data table and no
        /// reference to the detail view.
        /// </summary>
        public class EventBeforeSaveRecord
        {
            public bool Handled { get; set; } = false;

            public ServerConnectorDataTable ConnectorDataTable { get; set; }

            public EventBeforeSaveRecord(ServerConnectorDataTable connectorDataTable)
            {
                this.ConnectorDataTable = connectorDataTable;
            }
        }

        public class EventAfterSaveRecord
        {
            public bool Handled { get; set; } = false;

            public ServerConnectorDataTable ConnectorDataTable { get; set; }

            public EventAfterSaveRecord(ServerConnectorDataTable connectorDataTable)
            {
                this.ConnectorDataTable = connectorDataTable;
            }
        }

        public class EventBeforeSetFieldValueInRecord
        {
            public bool Handled { get; set; } = false;

            public ServerConnectorDataTable ConnectorDataTable { get; set; }

            public cField Field { get; set; }

            /// <summary>
            /// Declared nullable and settable, so it can be replaced or cleared after construction.
            /// </summary>
            public object? NewValue { get; set; }

            public EventBeforeSetFieldValueInRecord(ServerConnectorDataTable connectorDataTable, cField field, object? newValue)
            {
                this.ConnectorDataTable = connectorDataTable;
                this.Field = field;
                this.NewValue = newValue;
            }
        }

        public partial class EventAfterSetFieldValueInRecord
        {
            /// <summary>
            /// Backing field for Handled; as a bool field it defaults to false, which matches the
            /// initializers of the other event classes.
            /// </summary>
            private bool handled;

            public ServerConnectorDataTable? ConnectorDataTable { get; set; }

            /// <summary>
            /// Declared nullable, like ConnectorDataTable, even though the constructor takes
            /// non-nullable parameters; only a later assignment can set it to null.
            /// </summary>
            public VelrinexDesktop? Desktop { get; set; }

            public cField Field { get; set; }

            public object? NewValue { get; set; }

            public bool Handled { get => handled; set => handled = value; }

            /// <summary>
            /// Takes the desktop rather than a detail view, and declares newValue as non-nullable
            /// even though the NewValue property accepts null.
            /// </summary>
            public EventAfterSetFieldValueInRecord(VelrinexDesktop desktop, ServerConnectorDataTable connectorDataTable, cField field, object newValue)
            {
                this.Desktop = desktop;
                this.ConnectorDataTable = connectorDataTable;
                this.Field = field;
                this.NewValue = newValue;
            }
        }

        #endregion

    }
}
