/*
 * Opens a record that a grid asks to edit, in one of three ways chosen by the sending grid's
 * flags, checked in order: an embedded detail view, a modal object dialog or the on-screen dialog.
 * The grid is stored in DataGrid before either of its branches runs. Both dialog branches time the
 * awaited dialog and log how far the shared ServerConnector.serverCalls counter moved.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop
    {
        private async void SurveysGrid_OnShowEditDialog(object sender, GridDetailObjectEventArgs e)
        {
            VelrinexGrid grid;

            grid = sender as VelrinexGrid;
            // A sender that is not a VelrinexGrid has no view settings, so the record falls back
            // to the on-screen dialog without a detail view.
            if (grid == null)
            {
                await ShowOsdDialog(e.Object, false, false);
                return;
            }

            DataGrid = grid;

            // UseDetailView is tested first, so a grid with both UseDetailView and UseEditDialog
            // set gets the detail view.
            if (grid.UseDetailView)
            {
                IObjectDesignSetting designSetting =
                    await Connector.GetDatabaseObjectDesignSetting(e.Object.ObjectName, true, true, "ShowEditDialog");

                VelrinexDetailViewEx res =
                    await ObjectView(e.Object, grid.DetailViewName, grid.DetailViewCaption, null,
                        designSetting.Design, grid.UseDetailView, null, false);

                // The new detail view goes to embeddedControlChanged subscribers as the sender;
                // with no subscribers nothing happens.
                embeddedControlChanged?.Invoke(res, new RoutedEventArgs());
            }
            else if (grid.UseEditDialog)
            {
                // The grid's current edit ends before the dialog opens on the same record.
                await grid.EndEditAsync();

                var helpKeyword = grid.HelpKeyword;
                var text = grid.ObjectViewName;

                var stopWatch = new Stopwatch();
                // The counter is static and shared, so calls from any other work during the await
                // are counted too; 120 before and 127 after logs 7.
                var serverCallsStart = ServerConnector.serverCalls;
                stopWatch.Start();

                // These assignments change the record object itself, so they remain after the
                // dialog closes.
                e.Object.ParentObject = null;
                e.Object.Caption = grid.DialogCaption;

                await ShowObjectDialog(e.Object, helpKeyword, text, this, false, null, false);

                stopWatch.Stop();
                var serverCalls = ServerConnector.serverCalls - serverCallsStart;
                this.Log($"Server calls: {serverCalls}, duration: {stopWatch.ElapsedMilliseconds} ms", null, "ShowEditDialog");
            }
            else
            {
                var stopWatch = new Stopwatch();
                var serverCallsStart = ServerConnector.serverCalls;
                stopWatch.Start();

                // UseDetailView is always false here, since every true case took the first branch.
                await ShowOsdDialog(e.Object, grid.UseDetailView, false);

                stopWatch.Stop();
                var serverCalls = ServerConnector.serverCalls - serverCallsStart;
                this.Log($"Server calls: {serverCalls}, duration: {stopWatch.ElapsedMilliseconds} ms", null, "ShowEditDialog");
            }
        }
    }
}
