/*
 * Lets the + and - keys, caught in the view's preview key handler, put the record into edit mode
 * or save it, and then step to the next row of the parent list. The handler always passes next as
 * true and no field, so this key path always moves forward. HandleKeyAsync turns the flag into the
 * mode string that PreviousOrNextDataset compares against.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using Microsoft.Win32;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Helpers;
using static Velrinex.Client.Common.Utils.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings
    {
        #region Navigation

        private async void VelrinexDetailView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            await HandleKeyAsync(true, e, null);
        }

        /// <summary>
        /// Acts only when no field is given. The main keyboard and number pad versions of + and -
        /// are both matched. Either key marks the event handled, so it does not reach the focused
        /// control.
        /// </summary>
        private async Task HandleKeyAsync(bool next, KeyEventArgs e, VelrinexControlField field)
        {
            String mode;

            // With next false the mode is "Prev", and any mode other than "Next" makes
            // PreviousOrNextDataset move up.
            if (next == true)
            {
                mode = "Next";
            }
            else
            {
                mode = "Prev";
            }

            if (field == null)
            {
                if (e.Key == Key.Add || e.Key == Key.OemPlus)
                {
                    // + toggles only outside an edit. Pressed during an edit, it leaves the edit
                    // open and just moves to the next record.
                    if (EditMode == eDataSetEditMode.None)
                    {
                        ToggleEditMode();
                    }

                    await PreviousOrNextDataset(mode);
                    e.Handled = true;
                }

                if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
                {
                    // - toggles only during an edit, where ToggleEditMode saves. Outside an edit
                    // it just moves to the next record.
                    if (EditMode != eDataSetEditMode.None)
                    {
                        ToggleEditMode();
                    }

                    await PreviousOrNextDataset(mode);
                    e.Handled = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// The + and - keys switch the record into edit mode (+) or end the edit by saving it (-).
        /// </summary>
        private async void ToggleEditMode()
        {
            if (EditMode == eDataSetEditMode.None)
                await SetEditModeAsync(true);
            else
                await SaveChangesAsync();
        }

        /// <summary>
        /// Shows the next ("Next") or the previous ("Prev") record of the parent list: the list moves
        /// its selection one row and the view loads the record it lands on. A view opened without a
        /// list stays on its record.
        /// </summary>
        private async Task PreviousOrNextDataset(string mode)
        {
            if (ParentGrid == null)
                return;

            if (mode == "Next")
                ParentGrid.MoveDown(false);
            else
                ParentGrid.MoveUp(false);

            await LoadObjectAsync(ParentGrid.GetGuidFromActiveRecord(false), CurrentSetting);
        }

        #region Breadcrumb
        #endregion
    }
}
