namespace Velrinex.Client.Windows.Controls
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Controls;
    using Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
    using Client.Common.ServerConnector;
    using Client.Windows.Controls.Classes;
    using Client.Windows.Controls.DefaultControls;

    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, Forms.IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        /// <summary>
        /// Every path returns true, including when adding is disallowed, not permitted or
        /// cancelled, so callers cannot tell whether a record was added.
        /// </summary>
        async Task<bool> ProcessAddNew()
        {
            if (!this.CanAddNew)
                return true;

            if (!this.Connector.GetDatabaseObjectAllowAddNew(this.ObjectName))
                return true;

            // With no handler registered, the before-add event is never raised and nothing is
            // built.
            if (this.newDetailRecordHandler != null)
            {
                var args = new EventBeforeAddNew(this);
                // The event is awaited before checking Handled, so a handler can veto the add.
                await this.Connector.DoPluginEvent(this, args, "EVENT_PLACEHOLDER");

                if (args.Handled)
                    return true;

                // Table name is passed twice, once per matching constructor parameter.
                var obj = new VelrinexObject(this.ParentObject, this.ObjectName, this.ObjectName, this.ObjectInfo.Primary, true, string.Empty);
                this.newDetailRecordHandler(this, new GridDetailObjectEventArgs(obj, string.Empty, false, false));
            }

            return true;
        }
    }
}
