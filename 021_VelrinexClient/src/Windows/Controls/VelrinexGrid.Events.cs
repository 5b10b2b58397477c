/*
 * Announces the grid's rows to a row-selection handler and then refreshes linked grids with their
 * record keys. When the view holds rows, each row yields a key, and event arguments are built
 * around the parent container's database object. When the view is empty, a single freshly
 * generated key is used instead. The keys gathered this way are passed to the child grid and then
 * to the master grid, when either is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    ///     Interaktionslogik für VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings,
        ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        #region Grid Events

        /// <summary>
        ///     Select the rows of the grid, or a new row when the grid is empty
        /// </summary>
        private async Task MakeEmptyRow(bool withoutClose)
        {
            int rowIndex;
            LogWriter.Write(this, NameLookup.GetString(193090), null, NameLookup.GetString(193168));
            // When withoutClose is false, the busy indicator is raised and open records are closed
            // before any row is announced; the same flag also marks each announced row as
            // temporary through IsTemporary(!withoutClose).
            if (!withoutClose)
            {
                LogWriter.Write(this, NameLookup.GetString(192942), null, NameLookup.GetString(193168));
                BusyIndicator.IsBusy = true;
                await CloseOpenRecordsAsync();
            }

            List<string> keyFields = new List<string>();
            // Example: with three rows in the view, the handler fires three times and keyFields
            // ends with three entries; with none, one new key is requested instead.
            if (GridView.DataView.Count != 0)
            {
                rowIndex = 1;
                // The key is read from the second column of each row; a value that is not a
                // string, such as a database null, becomes a null key.
                foreach (GridDetailObjectEventArgs item in ((IEnumerable)GridView.DataView)
                         .OfType<DataRowView>()
                         .Select(i => i)
                         .Select(i => i.Row.ItemArray[1] as string)
                         .Select(key =>
                         {
                             var args = new GridDetailObjectEventArgs(
                                 new VelrinexObject(ParentContainer.DatabaseObject, ParentContainer.DatabaseObject,
                                     ParentContainer.DatabaseObject, false),
                                 key, false, false);
                             args.Window = Window;
                             args.IsTemporary(!withoutClose);
                             return args;
                         }))
                {
                    // The handler is optional; with none attached, the loop still collects
                    // RecordGUID values for the refresh below.
                    afterSelectRowHandler?.Invoke(this, item);
                    keyFields.Add(item.RecordGUID);
                    rowIndex++;
                }
            }
            else
            {
                string newKey = GetNewRowKey(true);
                // An empty key means no row is announced, so keyFields stays empty for the
                // refresh.
                if (newKey.Length > 0)
                {
                    var item = new GridDetailObjectEventArgs(
                        new VelrinexObject(ParentContainer.DatabaseObject, ParentContainer.DatabaseObject,
                            ParentContainer.DatabaseObject, false),
                        newKey, false, false);
                    item.Window = Window;
                    item.IsTemporary(!withoutClose);
                    afterSelectRowHandler?.Invoke(this, item);
                    keyFields.Add(item.RecordGUID);
                }
            }

            // The child grid's refresh is awaited before the master grid's starts, and both
            // receive the same key list.
            if (ChildGrid != null)
                await ChildGrid.RefreshByKeysAsync(keyFields, true);

            if (MasterGrid != null)
                await MasterGrid.RefreshByKeysAsync(keyFields, true);
        }

        #endregion
    }
}
