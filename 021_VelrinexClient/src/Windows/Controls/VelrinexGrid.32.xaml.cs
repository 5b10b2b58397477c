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
        /// <summary>
        /// Edits the selected records and reports true only if every attempted edit succeeded. A
        /// null editOptions behaves as neither multiple nor sequential mode.
        /// </summary>
        public async Task<bool> EditSelectedAsync(EditOptions editOptions)
        {
            bool isMultipleMode = editOptions != null && EditModeHelper.Invoke(editOptions, EditModeHelper.Instance01) == EditModes.Multiple;
            bool isSequentialMode = editOptions != null && EditModeHelper.Invoke(editOptions, EditModeHelper.Instance01) == EditModes.Sequential;

            // When this check fails, a message is shown and nothing is edited.
            if (!InstanceHolder45.Invoke(this, InstanceHolder45.Slot06))
            {
                InstanceHolder722.Invoke(Holder041.Invoke(Holder041.Slot10), DialogButtons.Ok, null, null, null, null, null, InstanceHolder722.Instance);
                return false;
            }

            bool result = true;
            // With more than one selected record, the single-record path below is never reached.
            // If neither multiple nor sequential mode is set, nothing is edited and true is
            // returned.
            if (ShipmentTracker.Invoke(this, ShipmentTracker.Draft).Count > 1 && InstanceHolder45.Invoke(editOptions, InstanceHolder45.Slot07))
            {
                if (isMultipleMode | isSequentialMode)
                {
                    foreach (string recordGuid in ShipmentTracker.Invoke(this, ShipmentTracker.Draft))
                    {
                        // Every record is still edited after a failure; the non-short-circuiting &
                        // keeps one false in the overall result, e.g. true, false, true gives
                        // false.
                        bool previous = result;
                        bool edited = await RecordService.Invoke(this, recordGuid, editOptions, RecordService.Default);
                        result = previous & edited;
                        if (isSequentialMode)
                        {
                            // Sequential mode pauses 10 between records.
                            DelayHelper2.Invoke(10, DelayHelper2.Default);
                        }
                    }
                }
                return result;
            }

            // Single-record path, also used for one selection or when the check on editOptions
            // fails.
            string guid = BooleanArgumentFactory.Invoke(this, true, BooleanArgumentFactory.Default);
            return await RecordService.Invoke(this, guid, editOptions, RecordService.Default);
        }

        /// <summary>
        /// Returns false for a null guid or when the record cannot be opened; otherwise true, even
        /// when the before-show event cancels the display.
        /// </summary>
        public async Task<bool> OpenRecordAsync(string guid)
        {
            if (guid == null)
            {
                return false;
            }

            // A row count of zero or less for the guid is treated as not openable, and the same
            // message as in EditSelectedAsync is shown.
            if (!InstanceHolder45.Invoke(this, InstanceHolder45.Slot06) || RowCountReader.Invoke(guid, RowCountReader.Default) <= 0)
            {
                InstanceHolder722.Invoke(Holder041.Invoke(Holder041.Slot10), DialogButtons.Ok, null, null, null, null, null, InstanceHolder722.Instance);
                return false;
            }

            // The handler is copied to a local so that it cannot become null between the check and
            // the call.
            GridDoubleClickEventHandler clickHandler = doubleClickHandler;
            if (clickHandler != null)
            {
                clickHandler(this, new GridClickEventArgs(guid));
            }

            // Without a detail handler, only the double-click event is raised and nothing more is
            // shown.
            if (showDetailRecordHandler == null)
            {
                return true;
            }

            if (InstanceHolder45.Invoke(this, InstanceHolder45.Slot04))
            {
                EventBeforeShowObject beforeShowArgs = new EventBeforeShowObject(this, guid);
                await SingletonHolder075.Invoke(ConnectorAccessor2.Invoke(recordTable, ConnectorAccessor2.Default), this, beforeShowArgs, NameLookup.Invoke(187562, NameLookup.Default), SingletonHolder075.SharedInstance1);
                // When the before-show args report cancellation, no detail view is raised.
                if (InstanceHolder45.Invoke(beforeShowArgs, InstanceHolder45.Slot05))
                {
                    return true;
                }

                VelrinexObject record = new VelrinexObject(
                    SingletonHolder563.Invoke(recordTable, SingletonHolder563.Slot220),
                    SingletonHolder563.Invoke(recordTable, SingletonHolder563.Slot220),
                    SingletonHolder563.Invoke(recordTable, SingletonHolder563.Slot220),
                    StateMachine2.Invoke(recordTable, StateMachine2.Primary),
                    true,
                    guid);
                ShowDetailRecordEventHandler detailHandler = showDetailRecordHandler;
                GridDetailObjectEventArgs detailArgs = new GridDetailObjectEventArgs(record, guid, InstanceHolder93.Invoke(this, InstanceHolder93.Instance19), false);
                SingletonHolder144.Invoke(detailArgs, isRecordLocked, SingletonHolder144.Instance11);
                detailHandler(this, detailArgs);
                return true;
            }

            // When the check at 88 fails, the record is opened through this call instead of the
            // detail event.
            await SingletonHolder424.Invoke(InstanceHolder167.Invoke(this, InstanceHolder167.Instance04), SingletonHolder563.Invoke(recordTable, SingletonHolder563.Slot220), guid, true, SingletonHolder424.Instance2);
            return true;
        }
    }
}
