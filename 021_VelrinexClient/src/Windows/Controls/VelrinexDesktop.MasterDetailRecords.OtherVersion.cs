/*
 * Opens the records of a child database object in a new desktop, filtered to the rows that belong
 * to the record currently shown here. The child's link data comes from the connector, and the
 * parent field's value is read from this desktop before the new desktop is given its filter. A
 * second method is a plugin-facing entry point that hands server connection setup to an internal
 * routine.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

using DevExpress.XtraPrinting;



using Velrinex;
using Velrinex.Forms;
using Velrinex.Database;
using Velrinex.Types;

using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Basics;

using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using System.Windows.Markup;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Logging;
using System.Windows.Controls.Primitives;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Common.PluginAttribute;
using DevExpress.XtraRichEdit;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using System.Diagnostics.CodeAnalysis;
using Velrinex.Client.Common.Login;
using System.Reflection.Metadata;
using System.Data.Common;
using Velrinex.Client.Windows.Controls.Desktop;





namespace Velrinex.Client.Windows.Controls
{    
    public partial class VelrinexDesktop : UserControl
    {


        /// <summary>
        /// Because this handler is async void, any exception would otherwise escape to the caller's
        /// context, so every step runs inside the try and failures are reported to the user.
        /// </summary>
        public async void HandleMasterDetailRecords(Object sender, PopupMenuDoMethodEventArgs e)
        {
            try
            {
                if (sender is VelrinexPopupMenu menu)
                {
                    menu.MenuInteraction();
                }

                string objectName = this.ObjectName;

                cChildDatabaseObjects childDatabaseObjects = await this.Connector.GetObjectChildDatabaseObjects(objectName);
                // First throws when no child object's DatabaseObjectName equals e.ObjectName; the
                // catch below then turns that into an error message.
                var c = childDatabaseObjects.First(a => a.Value.DatabaseObjectName == e.ObjectName).Value;

                VelrinexDesktop targetDesktop = await this.CreateNewDesktop(null, null);

                cFilter fi = new();

                var flds = await this.Connector.GetFields(objectName, false);

                string fieldName = null;
                // fieldName is set only when the parent field is present in this object's fields;
                // otherwise it stays null and GetFieldValue receives null.
                if (c.ParentFieldName != null && flds.ContainsKey(c.ParentFieldName))
                {
                    fieldName = c.ParentFieldName;
                }

                targetDesktop.SetParentDesktop(this);

                // The child column named by c.Name must equal the parent value; for example, with
                // c.Name "OrderId" and a current parent value of 42, the new tab shows only rows
                // where OrderId is 42.
                fi.Comparisons.Add(new cFilterComparison(c.Name, Velrinex.Types.eFieldComparison.Equal, this.GetFieldValue(fieldName)));

                VelrinexObject newObject = new VelrinexObject(e.ObjectName, e.ObjectName, string.Empty, fi);

                await targetDesktop.VelrinexChildTabViewSelected(newObject, true, false, null, null, null, false, false, null);
            }
            catch (Exception ex)
            {
                // The error is logged before the message box opens.
                new logException(this, ex, "HandleMasterDetailRecords");

                VelrinexMessageBox.Show(Translations.GetErrorText() + ex.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// With no clientGuid given, the literal "GUID" is passed on.
        /// </summary>
        [UsedByPlugins]
        public async Task InitializeServerConnection(IServerConnector connector, string clientGuid = "GUID")
        {
            await this.InitializeServerConnectionInt(connector, clientGuid);
        }


    }
}
