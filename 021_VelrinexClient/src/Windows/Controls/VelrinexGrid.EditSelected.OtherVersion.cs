/*
 * Edits records by guid through RecordService, one record or a list of them. The edit options set
 * the mode (Multiple or Sequential), and an InstanceHolder45 check gates the whole edit. The
 * ShipmentTracker list decides whether several guids are edited one after another or a single guid
 * from BooleanArgumentFactory is edited.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using System.Threading.Tasks;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Helpers;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für Grid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, Velrinex.Forms.IDesktop, IDisposable, IDesktopUserControlWithSettings,
        Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainer,
        ITransversableElement, IFocusableElement, IReportUIGrid
    {
        public async Task<bool> EditSelectedAsync(EditOptions editOptions)
        {
            // Null options leave both modes false.
            bool isMultipleMode = editOptions != null && EditModeHelper.Invoke(editOptions, EditModeHelper.Instance01) == EditModes.Multiple;
            bool isSequentialMode = editOptions != null && EditModeHelper.Invoke(editOptions, EditModeHelper.Instance01) == EditModes.Sequential;

            // When this check fails, an OK dialog is shown and false is returned before any record
            // is touched.
            if (!InstanceHolder45.Invoke(this, InstanceHolder45.Slot06))
            {
                InstanceHolder722.Invoke(Holder041.Invoke(Holder041.Slot10), DialogButtons.Ok, null, null, null, null, null, InstanceHolder722.Instance);
                return false;
            }

            bool result = true;
            // If neither mode is set, this branch still returns true without editing anything.
            if (ShipmentTracker.Invoke(this, ShipmentTracker.Draft).Count > 1 && InstanceHolder45.Invoke(editOptions, InstanceHolder45.Slot07))
            {
                if (isMultipleMode | isSequentialMode)
                {
                    foreach (string recordGuid in ShipmentTracker.Invoke(this, ShipmentTracker.Draft))
                    {
                        bool previous = result;
                        bool edited = await RecordService.Invoke(this, recordGuid, editOptions, RecordService.Default);
                        // The non-short-circuit & keeps the running result: results true, false,
                        // true give false. Each guid is still edited after a failure because the
                        // edits are awaited one by one.
                        result = previous & edited;
                        if (isSequentialMode)
                        {
                            // Called with 10 after every record, the last included.
                            DelayHelper2.Invoke(10, DelayHelper2.Default);
                        }
                    }
                }
                return result;
            }

            // Reached when the list has one entry or none, or when the Slot07 check fails.
            string guid = BooleanArgumentFactory.Invoke(this, true, BooleanArgumentFactory.Default);
            return await RecordService.Invoke(this, guid, editOptions, RecordService.Default);
        }
    }
}
