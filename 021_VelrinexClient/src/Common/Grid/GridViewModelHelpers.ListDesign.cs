/*
 * Extension methods that apply a list design to an existing GridViewModel. ApplyListDesignAsync
 * passes the design to an AsyncLoader and runs its load through the view model's ExecuteAsync.
 * InitialiseGridComponentAsync builds a new grid from the design and copies its settings, items
 * and caption onto the existing view model.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Common.Logging;
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Logging = Common.Logging;
using Microsoft.CSharp.RuntimeBinder;
using Velrinex.Client.Common.Dashboard;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using Velrinex.Client.Common.Grid.Instruments;
using Velrinex.Client.Common.Grid.CtorArgs;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Grid;
using Velrinex.Client.Common.Parsing;

namespace Velrinex.Client.Common.Grid
{
    public static partial class GridViewModelHelpers
    {
        public static async Task ApplyListDesignAsync(this GridViewModel gvm, SettingObjectModel listDesign)
        {
            var loader = new AsyncLoader
            {
                Grid = gvm,
                SettingObject = listDesign
            };

            // LoadAsync reads the Grid and SettingObject set on the loader just above; this call
            // is awaited, so the method finishes only after ExecuteAsync does.
            await gvm.ExecuteAsync(loader.LoadAsync, false);
        }

        public static async Task InitialiseGridComponentAsync(this GridViewModel gvm, SettingObjectModel listDesign)
        {
            // Only the class, object and list design are passed; every provider, modifier, getter
            // and menu entry is left null.
            var gridArgs = new ObjectInfoGridArgs
            {
                ClassId = gvm.ObjectTypeId,
                ListDesign = listDesign,
                ObjectId = gvm.ObjectId,
                ObjectCollectionDataProvider = null,
                ObjectModifier = null,
                ObjectFieldGetter = null,
                MenuItems = null,
                MenuLoader = null
            };

            var grid = await GridViewModel.CreateAsync(gridArgs);

            // The settings are copied and the reload is awaited inside this scope, so the reload
            // sees every copied value.
            using (gvm.ConfigureSessionBackup(true))
            {
                gvm.FilterExpression = grid.FilterExpression;
                gvm.ObjectTypeName = grid.ObjectTypeName;
                gvm.SortOrder = grid.SortOrder;
                gvm.ObjectId = grid.ObjectId;
                gvm.ObjectTypeId = grid.ObjectTypeId;
                gvm.ObjectFields = grid.ObjectFields;
                gvm.Columns = grid.Columns;
                gvm.ViewType = grid.ViewType;

                await gvm.ReloadAsync(null, -1);
            }

            // Items and caption are assigned after the reload has completed and outside the backup
            // scope.
            gvm.Items = grid.Items;
            gvm.Caption = grid.Caption;
        }
    }

}
