/*
 * Opens a box by showing its news panel and then querying the box item table for that box. The
 * panel is created on the first call, added to the grid and kept in a field, and later calls reuse
 * it with the new box. Any exception is logged, clears the busy state and is shown in a message
 * box.
 */
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexBoxes : UserControl, IDatabaseObjectContainer, IDesktop, IDisposable
    {
        public async Task OpenBoxAsync(string boxGuid)
        {
            try
            {
                VelrinexBoxes currentControl = this;

                // Because creation happens only while the field is null, the NewsChanged handler
                // is attached once and never duplicated on repeat calls.
                if (currentControl.newsPanel == null)
                {
                    currentControl.newsPanel = new VelrinexBoxes.NewsPanel(currentControl.DataAccess, boxGuid);
                    GridMain.Children.Add(currentControl.newsPanel);
                    // Column index 1 is the grid's second column.
                    currentControl.newsPanel.SetValue(Grid.ColumnProperty, 1);
                    currentControl.newsPanel.NewsChanged += currentControl.NewsPanel_NewsChanged;
                }

                currentControl.newsPanel.Focus();
                // The box guid passed here re-points a reused panel, because the constructor's
                // guid only applied to the first box.
                currentControl.newsPanel.InitialControlLoaded(boxGuid);

                cFilter filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison(Base_DBDefinition.tblBoxItem.Fields.BoxGuid.Name, eFieldComparison.equal, boxGuid));
                filter.Comparisons.Add(new cFilterComparison("FIELD_NAME", eFieldComparison.notEqual, "FIRST_VALUE"));
                filter.Comparisons.Add(new cFilterComparison("FIELD_NAME", eFieldComparison.notEqual, "SECOND_VALUE"));

                cOrderBy orderBy = new cOrderBy();
                orderBy.Fields.Add(new cOrderByField(Base_DBDefinition.tblBoxItem.Fields.OrderItemNr.Name, false));

                await new ServerConnectorDataTable(currentControl.DataAccess, Base_DBDefinition.tblBoxItem.TableName).SelectAsync(filter, orderBy, null);
            }
            catch (Exception ex)
            {
                this.writeError(ex, "In Routine VelrinexBoxes_Loaded");
                BusyHelper.SetBusy(false);
                VelrinexMessageBox.Show(Texts.ErrorOccurred + ex.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }
            finally
            {
                // Runs on success and after the catch block, so the busy state ends either way.
                BusyHelper.SetBusy(false);
            }
        }
    }
}
