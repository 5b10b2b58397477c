/*
 * Initialize binds the grid to a child database object and builds a master-detail view. It empties
 * the old DataSet, keeping the grid's current ItemsSource table, and creates a
 * ServerConnectorDataTable that requests two fields of the child object with a COUNT aggregate.
 * When open is true it loads that table and relates it to the grid's table in a new DataSet. It
 * then installs a content detail descriptor and binds the visibility of the TableView's detail
 * buttons.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : System.Windows.Controls.UserControl, IDatabaseObjectContainer, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        private async Task Initialize(cChildDatabaseObject cChildDatabase, bool open)
        {
            ChildDatabaseObject = cChildDatabase;

            GridHierarchyType = GridHierarchyType.Flat;
            GridHierarchyType = GridHierarchyType.MasterDetail;

            var cFieldNames = new cFieldNames();
            cFieldNames.Add("u3OwS8V3Kg");
            cFieldNames.Add(ChildDatabaseObject.LinkFieldName);

            var aggregateFields = new cAggregateFields();
            aggregateFields.Add("u3OwS8V3Kg", eFieldAggregate.COUNT);

            foreach (DataTable table in dataSet.Tables)
            {
                // The ItemsSource table keeps its rows because it is added back below as the
                // master table.
                if (!ReferenceEquals(table, gridDataControl1.ItemsSource))
                    table.Clear();
            }
            // Relations are cleared first because ADO.NET refuses to remove a table that still
            // takes part in a relation.
            dataSet.Relations.Clear();
            dataSet.Tables.Clear();
            dataSet = new DataSet();

            recordTable = new ServerConnectorDataTable(Connector, cChildDatabase.DatabaseObjectName, cFieldNames);

            // With open false the record table exists but nothing is selected and no detail view
            // is set up.
            if (!open)
                return;

            await recordTable.SetSelectCommand(null, aggregateFields, null, null);

            var dataTable = gridDataControl1.ItemsSource as DataTable;

            // The select has already run here, but without a DataTable master there is nothing to
            // relate.
            if (dataTable == null)
                return;

            var childTable = recordTable.Table as DataTable;
            // The suffix keeps the child's name apart from the master's, since a DataSet rejects
            // two tables with the same name.
            childTable.TableName = childTable.TableName + "masterDetailRowTemplate";

            dataSet.Tables.Add(dataTable);
            dataSet.Tables.Add(childTable);
            // The false argument creates no constraints, so child rows without a matching master
            // key are accepted. The relation's name is the same string passed as
            // ConverterParameter below.
            dataSet.Relations.Add("masterDetailRowTemplate", dataTable.Columns[lastFilterKey], childTable.Columns[cChildDatabase.LinkFieldName], false);

            if (gridDataControl1.DetailDescriptor != null)
            {
                // Open details are closed and cached tables dropped before the old descriptor is
                // replaced.
                CloseDetails();
                dataTables.Clear();
            }

            var detailDescriptor = new ContentDetailDescriptor
            {
                ContentTemplate = DetailDescriptor.ContentTemplate,
            };

            if (gridDataControl1.View is TableView tableView)
            {
                Binding detailsButtonVisibilityBinding = new Binding("ShowDetailButtonVisibility")
                {
                    Converter = new DetailButtonVisibleConverter(),
                    ConverterParameter = "masterDetailRowTemplate"
                };
                tableView.IsDetailButtonVisibleBinding = detailsButtonVisibilityBinding;
            }

            gridDataControl1.DetailDescriptor = detailDescriptor;
        }
    }
}
