/*
 * Adds a new record in a detail view and opens it for editing. A grid parent handles the add
 * itself, and a dashboard parent ends the call early. Otherwise a before-add event is raised
 * through the view's connector and may cancel. After the row is created, pending new attachments
 * are cleared, the title is set, edit mode is loaded and shown, calculated labels refresh and
 * focus returns. RefreshIfNeeded runs an update through the view model.
 */
using Common.Logging;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore
    {
        /// <summary>
        /// Returns false only when adding is not allowed; every other path returns true, including
        /// a dashboard parent and a cancelled event, so the result tells whether the add was
        /// permitted rather than whether a row was created.
        /// </summary>
        public async Task<bool> AddNewAsync()
        {
            VelrinexDetailViewEx muxdetail = this;
            muxdetail.LogInfo("", null, "");
            if (!muxdetail.AllowAddNew)
            {
                return false;
            }
            VelrinexGrid velrinexGrid = muxdetail.ParentContainer as VelrinexGrid;
            if (velrinexGrid != null)
            {
                await muxdetail.AddNewInGrid(velrinexGrid);
                return true;
            }
            if (muxdetail.ParentContainer is VelrinexDashboard)
            {
                return true;
            }
            muxdetail.LogInfo(string.Format("", muxdetail.ObjectTypeName), null, "");
            EventBeforeAddNew eventargs = new EventBeforeAddNew(muxdetail);
            await muxdetail.GetDBViewFromList().Connector.RaiseEventAsync(muxdetail, eventargs, "");
            // A handler that sets Cancel stops the add before any row is created.
            if (eventargs.Cancel)
            {
                return true;
            }
            await muxdetail.GetDBViewFromList().AddNewAsync(muxdetail.ParentObject, muxdetail.DefaultValues, true);
            List<AttachmentObject> attachmentObjectList = muxdetail.NewAttachments;
            attachmentObjectList.Clear();
            // Takes the title from the first row of the data source, so the add above must leave
            // at least one row there.
            string title = Convert.ToString(muxdetail.GetDBViewFromList().DataSource.Rows[0][""]);
            muxdetail.GetVelrinexVM().SetTitle(title);
            await muxdetail.LoadViewInEditMode(true, true);
            muxdetail.ShowEditMode();
            // Only fields whose text box shows a calculation result have their label recomputed
            // for the new record.
            IEnumerator<VelrinexControlField> itr = muxdetail.ActiveControls.Where<VelrinexControlField>(a => a.MyTextBoxControl != null && a.MyTextBoxControl.ShowCalcResult).GetEnumerator();
            try
            {
                while (itr.MoveNext())
                {
                    itr.Current.RefreshCalcLabelAsync();
                }
            }
            finally
            {
                if (itr != null)
                    itr.Dispose();
            }
            // Brings back the field that had focus earlier, if there was one, so that RestoreFocus
            // returns the cursor to it.
            if (muxdetail.previousFocusedField != null)
            {
                muxdetail.focusedField = muxdetail.previousFocusedField;
            }
            muxdetail.RestoreFocus();
            return true;
        }

        public async void RefreshIfNeeded()
        {
            VelrinexDetailViewEx muxdetail = this;
            try
            {
                // Skips the refresh while the view model is busy so it does not overlap a running
                // operation; any exception is logged rather than thrown.
                if (muxdetail.GetVelrinexVM().IsBusy)
                    return;
                await muxdetail.GetVelrinexVM().RunAsync(new Func<Task>(muxdetail.UpdateAsync), true);
            }
            catch (Exception ex)
            {
                muxdetail.Log(ex, (MethodBase)null, true, LogLevel.Error, "RefreshIfNeeded");
            }
        }
    }
}
