/*
 * Handles an action chosen from a popup menu on the desktop control, in one async void method that
 * runs in stages. First it logs the call, lets a helper process a copy of the event built from the
 * original, and stops if that copy comes back flagged. Next it compares the event's action name
 * with a fixed set of looked-up names, and each match runs one helper and returns. If no name
 * matches, the event's object is handled as a cChildDatabaseObject, whose parent is opened, or as
 * a cAction, which is confirmed by the user and then sent to the server once or once per pending
 * name. Each long-running stage turns a busy indicator on and turns it off again in a finally
 * block.
 */
using System;
using System.Windows;

using DevExpress.Xpf.Core;

using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop
    {
#region PopUpActions

        /// <summary>
        /// Menu action for VelrinexPopupMenu (Tag).
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventDoActionMenuMethod"/> instance containing the event data.</param>
        [UsedByPlugins]
        public async void do_Action(object sender, EventDoActionMenuMethod e)
        {
            // Logs the call on entry. The second looked-up value, 202588, is passed again when the
            // catch block below logs an exception, so both log calls share that argument.
            LogWriter.anLZAN2gR(this, NameLookup.anLZAN2gR(202498, NameLookup.SharedInstance1), null
                              , NameLookup.anLZAN2gR(202588, NameLookup.SharedInstance1), LogWriter.WXeqWy0Gwl);

            // The as cast gives null for any sender that is not a VelrinexPopupMenu, and the block
            // below is then skipped.
            var mp = sender as Velrinex.Forms.VelrinexPopupMenu;

            if (mp != null)
            {
                // The two calls below run only for a popup-menu sender, and they finish before any
                // action is dispatched.
                Telemetry.anLZAN2gR(mp, false, Telemetry.Faulted);
                ComponentInitializer.anLZAN2gR(ComponentInitializer.Instance06);
            }

            // Only the preprocessing step is guarded here. An exception is logged, and execution
            // then falls through to the name dispatch, so a failure in this step does not cancel
            // the action.
            try
            {
                // Builds a fresh event instead of passing e along. The helper can then change epp,
                // which is checked after the await, while e keeps the values that the rest of the
                // method reads.
                EventDoActionMenuMethod epp = new EventDoActionMenuMethod();

                // Copies two values from e into epp: the one read through StateHolder56, which is
                // read again below as actionName, and the one read through Notification, which is
                // later cast to cAction or cChildDatabaseObject.
                SingletonHolder542.anLZAN2gR(epp, StateHolder56.anLZAN2gR(e, StateHolder56.UtuZmEMre8k), SingletonHolder542.Instance13);
                OrderBook.anLZAN2gR(epp, Notification.anLZAN2gR(e, Notification.mWPODEWY8kY), OrderBook.Reserve);
                // Stores this desktop in the copied event so the awaited helper receives it as
                // part of epp.
                CalendarBinder.anLZAN2gR(epp, this, CalendarBinder.yEjODcygIum);

                // The awaited helper gets the connector value read from this desktop, the desktop
                // itself, the copied event and a looked-up string. Any changes it makes to epp are
                // what the flag test below reads.
                await SingletonHolder075.anLZAN2gR(ConnectorAccessor2.anLZAN2gR(this, ConnectorAccessor2.d6JZFcALWq7), this, epp
                                                 , NameLookup.anLZAN2gR(202622, NameLookup.SharedInstance1)
                                                 , SingletonHolder075.SharedInstance1);

                // When this flag is set on epp after the await, nothing else runs: there is no
                // name dispatch and no action request.
                if (FlagChecker4.anLZAN2gR(epp, FlagChecker4.PIAOD7mxM17))
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // The log message combines a resource string with the exception's message, and the
                // exception object itself is passed as well.
                LogWriter.anLZAN2gR(this
                                  , SingletonHolder763.anLZAN2gR(ApplicationResourceProvider.anLZAN2gR(ApplicationResourceProvider.OUbOD4rMWd7)
                                                               , SelfInstanceHolderAb.anLZAN2gR(ex, SelfInstanceHolderAb.ExceptionMessageTag)
                                                               , SingletonHolder763.Slot299)
                                  , ex
                                  , NameLookup.anLZAN2gR(202588, NameLookup.SharedInstance1)
                                  , LogWriter.SDZucV4oqm);
            }

            // The action name is read from the original event e, not from epp, so changes the
            // helper made to epp do not affect the dispatch below.
            var actionName = StateHolder56.anLZAN2gR(e, StateHolder56.UtuZmEMre8k);

            // Each test compares actionName with one looked-up name using StringOps.Default. Tests
            // run top to bottom, and the first match runs its helper and returns.
            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(203170, NameLookup.SharedInstance1), StringOps.Default))
            {
                // Several branches call SharedInstanceHolder75 with this desktop and Instance11;
                // the looked-up string in the second argument is the only thing that differs
                // between them.
                await SharedInstanceHolder75.anLZAN2gR(this, NameLookup.anLZAN2gR(203742, NameLookup.SharedInstance1), SharedInstanceHolder75.Instance11);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(201102, NameLookup.SharedInstance1), StringOps.Default))
            {
                // Many branches call ElementPropertyAccessor2 on this desktop, and each passes a
                // different Instance value.
                await ElementPropertyAccessor2.anLZAN2gR(this, ElementPropertyAccessor2.Instance19);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(168776, NameLookup.SharedInstance1), StringOps.Default))
            {
                // Passes true and two empty strings; no other branch uses these arguments.
                await InstanceHolder716.anLZAN2gR(this, true, "", "", InstanceHolder716.Instance02);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(202756, NameLookup.SharedInstance1), StringOps.Default))
            {
                // Export goes through desktopPrinter. The sender is passed as a UIElement and
                // arrives as null when it is not one.
                await Sr7IunODNmbSo9pBurtR.anLZAN2gR(desktopPrinter, Desktop.DesktopPrintManager.PrintType.Export, false, sender as UIElement, Sr7IunODNmbSo9pBurtR.Holder02Slot01);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(202918, NameLookup.SharedInstance1), StringOps.Default))
            {
                await ElementPropertyAccessor2.anLZAN2gR(this, ElementPropertyAccessor2.Instance18);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(203504, NameLookup.SharedInstance1), StringOps.Default))
            {
                await SharedInstanceHolder75.anLZAN2gR(this, NameLookup.anLZAN2gR(203902, NameLookup.SharedInstance1), SharedInstanceHolder75.Instance11);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(202852, NameLookup.SharedInstance1), StringOps.Default))
            {
                await ElementPropertyAccessor2.anLZAN2gR(this, ElementPropertyAccessor2.Instance15);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(169902, NameLookup.SharedInstance1), StringOps.Default))
            {
                // Uses desktopPrinter instead of this desktop, with false as its flag argument.
                await Path2.anLZAN2gR(desktopPrinter, false, Path2.Seventh);
                return;
            }

            // This name matches and returns without doing anything, so it never reaches the
            // cAction and cChildDatabaseObject handling below.
            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(203650, NameLookup.SharedInstance1), StringOps.Default))
            {
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(202998, NameLookup.SharedInstance1), StringOps.Default))
            {
                // Passes the name list read through NameListLoader with eDRODTuYgdB, which is the
                // same list used as the default pendingNames further down.
                await Holder056.anLZAN2gR(this, NameListLoader.anLZAN2gR(this, NameListLoader.eDRODTuYgdB), Holder056.Slot02);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(77510, NameLookup.SharedInstance1), StringOps.Default))
            {
                await InstanceHolder516.anLZAN2gR(this, InstanceHolder516.Instance14);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(202830, NameLookup.SharedInstance1), StringOps.Default))
            {
                await ElementPropertyAccessor2.anLZAN2gR(this, ElementPropertyAccessor2.Instance14);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(202778, NameLookup.SharedInstance1), StringOps.Default))
            {
                await ElementPropertyAccessor2.anLZAN2gR(this, ElementPropertyAccessor2.Instance12);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(203116, NameLookup.SharedInstance1), StringOps.Default))
            {
                await SharedInstanceHolder75.anLZAN2gR(this, NameLookup.anLZAN2gR(203720, NameLookup.SharedInstance1), SharedInstanceHolder75.Instance11);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(203434, NameLookup.SharedInstance1), StringOps.Default))
            {
                await SharedInstanceHolder75.anLZAN2gR(this, NameLookup.anLZAN2gR(203864, NameLookup.SharedInstance1), SharedInstanceHolder75.Instance11);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(203576, NameLookup.SharedInstance1), StringOps.Default))
            {
                await SharedInstanceHolder75.anLZAN2gR(this, NameLookup.anLZAN2gR(203940, NameLookup.SharedInstance1), SharedInstanceHolder75.Instance11);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(57178, NameLookup.SharedInstance1), StringOps.Default))
            {
                // Same helper as the 77510 branch above, but with PLEOS4gjBGt as its last argument
                // instead of Instance14.
                await InstanceHolder516.anLZAN2gR(this, InstanceHolder516.PLEOS4gjBGt);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(202950, NameLookup.SharedInstance1), StringOps.Default))
            {
                // The only matched branch that is not awaited; it runs synchronously on the same
                // name list before returning.
                StateHolder06.anLZAN2gR(NameListLoader.anLZAN2gR(this, NameListLoader.eDRODTuYgdB), StateHolder06.Holder06Slot01);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(203296, NameLookup.SharedInstance1), StringOps.Default))
            {
                await SharedInstanceHolder75.anLZAN2gR(this, NameLookup.anLZAN2gR(203804, NameLookup.SharedInstance1), SharedInstanceHolder75.Instance11);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(203062, NameLookup.SharedInstance1), StringOps.Default))
            {
                await SharedInstanceHolder75.anLZAN2gR(this, NameLookup.anLZAN2gR(203698, NameLookup.SharedInstance1), SharedInstanceHolder75.Instance11);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(202694, NameLookup.SharedInstance1), StringOps.Default))
            {
                // The three Amber branches differ only in their second argument: a TraceSink
                // result built from true and false here, null in the 57224 branch, and a
                // GiftRegistry result in the 202722 branch.
                await Amber.anLZAN2gR(this, TraceSink.anLZAN2gR(true, false, TraceSink.Instance), Amber.Default);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(203028, NameLookup.SharedInstance1), StringOps.Default))
            {
                // A two-step branch: the awaited call returns an object, and the next call works
                // on that returned object rather than on this desktop.
                var desktop = await InstanceHolder524.anLZAN2gR(this, NameLookup.anLZAN2gR(203674, NameLookup.SharedInstance1), null, InstanceHolder524.Instance02);
                await ElementPropertyAccessor2.anLZAN2gR(desktop, ElementPropertyAccessor2.Instance20);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(202806, NameLookup.SharedInstance1), StringOps.Default))
            {
                await ElementPropertyAccessor2.anLZAN2gR(this, ElementPropertyAccessor2.Instance13);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(202872, NameLookup.SharedInstance1), StringOps.Default))
            {
                await ElementPropertyAccessor2.anLZAN2gR(this, ElementPropertyAccessor2.Instance16);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(169836, NameLookup.SharedInstance1), StringOps.Default))
            {
                // Passes desktopPrinter instead of this desktop, unlike the other
                // InstanceHolder516 branches.
                await InstanceHolder516.anLZAN2gR(desktopPrinter, InstanceHolder516.Instance15);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(202662, NameLookup.SharedInstance1), StringOps.Default))
            {
                await ElementPropertyAccessor2.anLZAN2gR(this, ElementPropertyAccessor2.Instance11);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(57224, NameLookup.SharedInstance1), StringOps.Default))
            {
                await Amber.anLZAN2gR(this, null, Amber.Default);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(203360, NameLookup.SharedInstance1), StringOps.Default))
            {
                await SharedInstanceHolder75.anLZAN2gR(this, NameLookup.anLZAN2gR(203836, NameLookup.SharedInstance1), SharedInstanceHolder75.Instance11);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(203238, NameLookup.SharedInstance1), StringOps.Default))
            {
                await SharedInstanceHolder75.anLZAN2gR(this, NameLookup.anLZAN2gR(203778, NameLookup.SharedInstance1), SharedInstanceHolder75.Instance11);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(202898, NameLookup.SharedInstance1), StringOps.Default))
            {
                await ElementPropertyAccessor2.anLZAN2gR(this, ElementPropertyAccessor2.Instance17);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(202722, NameLookup.SharedInstance1), StringOps.Default))
            {
                await Amber.anLZAN2gR(this, GiftRegistry.anLZAN2gR(this, true, GiftRegistry.Instance), Amber.Default);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(78776, NameLookup.SharedInstance1), StringOps.Default))
            {
                // Print and Preview, in the next branch, call the same helper as Export; only the
                // PrintType value changes.
                await Sr7IunODNmbSo9pBurtR.anLZAN2gR(desktopPrinter, Desktop.DesktopPrintManager.PrintType.Print, false, sender as UIElement, Sr7IunODNmbSo9pBurtR.Holder02Slot01);
                return;
            }

            if (StringOps.anLZAN2gR(actionName, NameLookup.anLZAN2gR(27026, NameLookup.SharedInstance1), StringOps.Default))
            {
                await Sr7IunODNmbSo9pBurtR.anLZAN2gR(desktopPrinter, Desktop.DesktopPrintManager.PrintType.Preview, false, sender as UIElement, Sr7IunODNmbSo9pBurtR.Holder02Slot01);
                return;
            }

            // Reached only when no looked-up name matched. The same value copied into epp is read
            // again, this time as a cAction.
            var action = Notification.anLZAN2gR(e, Notification.mWPODEWY8kY) as cAction;

            if (action == null)
            {
                // Fallback for objects that are not actions. If the value is neither a cAction nor
                // a cChildDatabaseObject, the method returns without any message.
                var childObject = Notification.anLZAN2gR(e, Notification.mWPODEWY8kY) as cChildDatabaseObject;

                if (childObject == null)
                {
                    return;
                }

                // The parent object is built from one value read from the child, passed in all
                // three leading positions, with null field names, true and an empty string.
                var parentObject = new VelrinexObject(InstanceHolder024.anLZAN2gR(childObject, InstanceHolder024.Instance12)
                                                  , InstanceHolder024.anLZAN2gR(childObject, InstanceHolder024.Instance12)
                                                  , InstanceHolder024.anLZAN2gR(childObject, InstanceHolder024.Instance12)
                                                  , (cFieldNames)null, true, string.Empty);

                try
                {
                    // Turns on the busy indicator. The finally block turns it off even if either
                    // await throws, but the exception itself is not caught in this method.
                    BusyIndicator.anLZAN2gR(true, BusyIndicator.IsNZH7QYX81);

                    // The object name is awaited first because the loader below takes it as an
                    // argument.
                    var objectName = await AsyncCallHelper.anLZAN2gR(this, SingletonHolder714.anLZAN2gR(childObject, SingletonHolder714.Instance18), AsyncCallHelper.tRrODjeWXir);

                    await AsyncLoader.anLZAN2gR(this, parentObject, objectName, SingletonHolder714.anLZAN2gR(childObject, SingletonHolder714.Instance14)
                                              , this, false, null, false, AsyncLoader.VZ3O5epY6qf);
                }
                finally
                {
                    BusyIndicator.anLZAN2gR(false, BusyIndicator.IsNZH7QYX81);
                }

                return;
            }

            // When this flag is set on the action, it takes a single-request path and the per-name
            // loop below is skipped.
            if (FlagChecker4.anLZAN2gR(action, FlagChecker4.aBxODJnAn7q))
            {
                // Asks a yes/no question whose text is a resource string formatted with the
                // action's BbIODajSbHq value. Any answer other than Yes returns before a request
                // is sent.
                if (SharedInstanceHolder15.anLZAN2gR(SingletonHolder763.anLZAN2gR(ApplicationResourceProvider.anLZAN2gR(ApplicationResourceProvider.m5nODCMdvFi)
                                                                                  , StateHolder672.anLZAN2gR(action, StateHolder672.BbIODajSbHq)
                                                                                  , SingletonHolder763.Slot299)
                                                   , MessageBoxButton.YesNo, MessageBoxImage.Question, null, true, SharedInstanceHolder15.Instance)
                    != MessageBoxResult.Yes)
                {
                    return;
                }

                // Sends one request with two values read from the action and an empty string. The
                // result is not used.
                await ActionRequestBuilder.anLZAN2gR(ConnectorAccessor2.anLZAN2gR(this, ConnectorAccessor2.d6JZFcALWq7)
                                                   , StateHolder672.anLZAN2gR(action, StateHolder672.iv0OD3jYor5)
                                                   , StateHolder672.anLZAN2gR(action, StateHolder672.P0LOSaF2Zh6)
                                                   , string.Empty, ActionRequestBuilder.QR3OhGe9wnR);

                // Shows a completion message built from the CORODB7jBVf resource and the action
                // value; the loop path below shows the same message when hasMore stays true.
                MessageBoxService.anLZAN2gR(SingletonHolder763.anLZAN2gR(ApplicationResourceProvider.anLZAN2gR(ApplicationResourceProvider.CORODB7jBVf)
                                                                       , StateHolder672.anLZAN2gR(action, StateHolder672.BbIODajSbHq)
                                                                       , SingletonHolder763.Slot299)
                  , default(DialogButtons)
                  , null
                  , MessageBoxImage.None
                  , null, null, null, null, null
                  , false
                  , MessageBoxService.GNnGvy6QLC);

                var grid = StaticSelfHolder04.anLZAN2gR(this, StaticSelfHolder04.Instance04);

                // If grid is null, or the helper returns a null task, a completed task is awaited
                // instead, because awaiting a null task would throw.
                await ((grid != null ? SelfInstanceHolderZ.anLZAN2gR(grid, SelfInstanceHolderZ.AgeO9xxegqe) : null)
                       ?? CompletedTaskFactory.anLZAN2gR(CompletedTaskFactory.CompletedTaskTag));

                return;
            }

            // By default the requests go out for the names from eDRODTuYgdB, and desktopName is
            // derived from the connector and the name this desktop holds.
            var pendingNames = NameListLoader.anLZAN2gR(this, NameListLoader.eDRODTuYgdB);
            var desktopName  = InstanceHolder303.anLZAN2gR(ConnectorAccessor2.anLZAN2gR(this, ConnectorAccessor2.d6JZFcALWq7)
                                                         , StateHolder56.anLZAN2gR(this, StateHolder56.uhmZmWphHTD)
                                                         , InstanceHolder303.Slot08);
            var methodName   = StateHolder672.anLZAN2gR(action, StateHolder672.P0LOSaF2Zh6);

            // For three looked-up method names, the names come from the uNPO5tEJcMs list instead.
            if (StringOps.anLZAN2gR(methodName, NameLookup.anLZAN2gR(203982, NameLookup.SharedInstance1), StringOps.Default)
             || StringOps.anLZAN2gR(methodName, NameLookup.anLZAN2gR(204056, NameLookup.SharedInstance1), StringOps.Default)
             || StringOps.anLZAN2gR(methodName, NameLookup.anLZAN2gR(204110, NameLookup.SharedInstance1), StringOps.Default))
            {
                pendingNames = NameListLoader.anLZAN2gR(this, NameListLoader.uNPO5tEJcMs);
                desktopName  = InstanceHolder303.anLZAN2gR(ConnectorAccessor2.anLZAN2gR(this, ConnectorAccessor2.d6JZFcALWq7)
                                                         , StateHolder56.anLZAN2gR(this, StateHolder56.uhmZmWphHTD)
                                                         , InstanceHolder303.Slot08);
            }

            // An empty list shows a message and returns before the confirmation, so no request is
            // sent.
            if (pendingNames.Count <= 0)
            {
                MessageBoxService.anLZAN2gR(InstanceHolder345.anLZAN2gR(InstanceHolder345.Slot02)
                  , default(DialogButtons)
                  , null
                  , MessageBoxImage.None
                  , null, null, null, null, null
                  , false
                  , MessageBoxService.GNnGvy6QLC);

                return;
            }

            // The confirmation text includes both the action value and desktopName; any answer
            // other than Yes returns before the busy indicator is turned on.
            if (SharedInstanceHolder15.anLZAN2gR(SingletonHolder353.anLZAN2gR(InstanceHolder345.anLZAN2gR(InstanceHolder345.Slot01)
                                                                              , StateHolder672.anLZAN2gR(action, StateHolder672.BbIODajSbHq)
                                                                              , desktopName
                                                                              , SingletonHolder353.sy2AllnZK)
                                               , MessageBoxButton.YesNo, MessageBoxImage.Question, null, true, SharedInstanceHolder15.Instance)
                != MessageBoxResult.Yes)
            {
                return;
            }

            // hasMore is cleared only when the loop breaks on a single name with a non-null
            // result. It decides whether the completion message at the end is shown.
            var hasMore = true;

            try
            {
                BusyIndicator.anLZAN2gR(true, BusyIndicator.IsNZH7QYX81);

                // Read once before the loop and passed as the second request argument for every
                // name in the else branch.
                var currentName = StateHolder56.anLZAN2gR(this, StateHolder56.uhmZmWphHTD);

                foreach (var name in pendingNames)
                {
                    object result;

                    // For this one method name, the request's second argument comes from
                    // BooleanArgumentFactory instead of currentName, and a detail view, if one is
                    // found, is updated afterwards.
                    if (StringOps.anLZAN2gR(StateHolder672.anLZAN2gR(action, StateHolder672.P0LOSaF2Zh6), NameLookup.anLZAN2gR(191846, NameLookup.SharedInstance1), StringOps.Default))
                    {
                        result = await ActionRequestBuilder.anLZAN2gR(ConnectorAccessor2.anLZAN2gR(this, ConnectorAccessor2.d6JZFcALWq7)
                                                                    , BooleanArgumentFactory.anLZAN2gR(this, true, BooleanArgumentFactory.CgRZmpvuLIY)
                                                                    , StateHolder672.anLZAN2gR(action, StateHolder672.P0LOSaF2Zh6)
                                                                    , name, ActionRequestBuilder.QR3OhGe9wnR);

                        var detailView = ControlLookup.anLZAN2gR(this, ControlLookup.Slot03);

                        if (detailView != null)
                        {
                            // Runs after each request on this path, including when the list holds
                            // several names, so the view may be updated once per name.
                            BindingFactory2.anLZAN2gR(detailView, true, true, BindingFactory2.C0EODKlZEYe);
                        }
                    }
                    else
                    {
                        result = await ActionRequestBuilder.anLZAN2gR(ConnectorAccessor2.anLZAN2gR(this, ConnectorAccessor2.d6JZFcALWq7)
                                                                    , currentName
                                                                    , StateHolder672.anLZAN2gR(action, StateHolder672.P0LOSaF2Zh6)
                                                                    , name, ActionRequestBuilder.QR3OhGe9wnR);
                    }

                    // With several names every result is ignored and the loop goes on. For
                    // example, three names give three requests, hasMore stays true and the message
                    // is shown; one name with a null result does the same.
                    if (pendingNames.Count != 1 || result == null)
                    {
                        continue;
                    }

                    // Only a ServerConnectorDataTable result opens an object. With one name and
                    // any other non-null result, the loop still breaks and clears hasMore, so no
                    // object is opened and no message is shown.
                    if (result is ServerConnectorDataTable table)
                    {
                        // The Slot220 value read from the table feeds three arguments. The last
                        // argument is a chain of calls that starts from the table's Slot280 value
                        // and a looked-up string.
                        var openedObject = new VelrinexObject(
                            InstanceHolder785.anLZAN2gR(SingletonHolder563.anLZAN2gR(table, SingletonHolder563.Slot220)
                                                      , NameLookup.anLZAN2gR(15254, NameLookup.SharedInstance1)
                                                      , StateHolder672.anLZAN2gR(action, StateHolder672.P0LOSaF2Zh6)
                                                      , InstanceHolder785.Instance01)
                          , SingletonHolder563.anLZAN2gR(table, SingletonHolder563.Slot220)
                          , InstanceHolder303.anLZAN2gR(ConnectorAccessor2.anLZAN2gR(this, ConnectorAccessor2.d6JZFcALWq7)
                                                      , SingletonHolder563.anLZAN2gR(table, SingletonHolder563.Slot220)
                                                      , InstanceHolder303.Slot08)
                          , true
                          , DialogHandler.anLZAN2gR(SelfInstanceHolderE.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(table, SingletonHolder683.Slot280)
                                                                                                           , NameLookup.anLZAN2gR(17076, NameLookup.SharedInstance1)
                                                                                                           , InstanceHolder103.Slot01)
                                                                                , SelfInstanceHolderE.MKly7Ka43k)
                                                  , DialogHandler.Slot01));

                        await InstanceHolder745.anLZAN2gR(this, openedObject, InstanceHolder745.Slot02);
                    }

                    hasMore = false;
                    break;
                }

                // Runs after the loop whether it broke or finished. A non-null StaticSelfHolder04
                // result is used first, and the DesktopMenu branch is tried only when that result
                // is null.
                if (StaticSelfHolder04.anLZAN2gR(this, StaticSelfHolder04.Instance04) != null)
                {
                    await SelfInstanceHolderZ.anLZAN2gR(StaticSelfHolder04.anLZAN2gR(this, StaticSelfHolder04.Instance04), SelfInstanceHolderZ.tSrO9WLcify);
                }
                else if (ResourceLookup.anLZAN2gR(this, ResourceLookup.Tertiary) is DesktopMenu desktopMenu)
                {
                    // Four comparisons: the Slot07 value derived from the current name, and the
                    // raw current name, are each compared with two looked-up names; any one match
                    // is enough.
                    if (StringOps.anLZAN2gR(InstanceHolder303.anLZAN2gR(ConnectorAccessor2.anLZAN2gR(this, ConnectorAccessor2.d6JZFcALWq7)
                                                                      , StateHolder56.anLZAN2gR(this, StateHolder56.uhmZmWphHTD)
                                                                      , InstanceHolder303.Slot07)
                                          , NameLookup.anLZAN2gR(204162, NameLookup.SharedInstance1), StringOps.Default)
                     || StringOps.anLZAN2gR(StateHolder56.anLZAN2gR(this, StateHolder56.uhmZmWphHTD)
                                          , NameLookup.anLZAN2gR(204162, NameLookup.SharedInstance1), StringOps.Default)
                     || StringOps.anLZAN2gR(InstanceHolder303.anLZAN2gR(ConnectorAccessor2.anLZAN2gR(this, ConnectorAccessor2.d6JZFcALWq7)
                                                                      , StateHolder56.anLZAN2gR(this, StateHolder56.uhmZmWphHTD)
                                                                      , InstanceHolder303.Slot07)
                                          , NameLookup.anLZAN2gR(76546, NameLookup.SharedInstance1), StringOps.Default)
                     || StringOps.anLZAN2gR(StateHolder56.anLZAN2gR(this, StateHolder56.uhmZmWphHTD)
                                          , NameLookup.anLZAN2gR(76546, NameLookup.SharedInstance1), StringOps.Default))
                    {
                        await ElementPropertyAccessor2.anLZAN2gR(desktopMenu, ElementPropertyAccessor2.Instance01);
                    }
                }

                // The loop sets hasMore to false only on its break, so this message appears for
                // lists of several names and for a single name with a null result.
                if (hasMore)
                {
                    MessageBoxService.anLZAN2gR(SingletonHolder763.anLZAN2gR(ApplicationResourceProvider.anLZAN2gR(ApplicationResourceProvider.CORODB7jBVf)
                                                                           , StateHolder672.anLZAN2gR(action, StateHolder672.BbIODajSbHq)
                                                                           , SingletonHolder763.Slot299)
                      , default(DialogButtons)
                      , null
                      , MessageBoxImage.None
                      , null, null, null, null, null
                      , false
                      , MessageBoxService.GNnGvy6QLC);
                }
            }
            finally
            {
                // Turns the busy indicator off even if a request throws partway through the loop;
                // the completion message sits inside the try block and is skipped in that case.
                BusyIndicator.anLZAN2gR(false, BusyIndicator.IsNZH7QYX81);
            }
        }

#endregion
    }
}
