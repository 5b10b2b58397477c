/*
 * Shows the workflow around one record as a row of columns, each holding stacked document cards.
 * The two-argument ShowPosition clears the shared documents list and GridMain and then takes one
 * of two paths. When the global workflow mode setting is "2", it asks the server for grouped
 * positions as JSON and makes one column per group. Otherwise the level-based overload walks
 * predecessor positions recursively and then collects following positions. Both paths fill
 * documents, and ShowDocuments turns that list into grid columns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Newtonsoft.Json;

namespace Velrinex.Client
{
    /// <summary>
    /// Interaction logic for VelrinexShowWorkflow.xaml
    /// </summary>
    public partial class VelrinexShowWorkflow : UserControl, IPluginObject, IDesktopUserControl
    {
        /// <summary>
        /// Set through the Desktop property; the Escape handler and every document card built in
        /// ShowDocuments use it.
        /// </summary>
        private VelrinexDesktop desktop;
        public bool IsCloseable { get { return true; } }

        /// <summary>
        /// Outer list is the columns from left to right; each inner list is the cards of one column
        /// from top to bottom.
        /// </summary>
        private readonly List<List<Document>> documents = new List<List<Document>>();

        public VelrinexShowWorkflow()
        {
            InitializeComponent();
            // Bound to the bubbling KeyDown event, so it fires only for keys that a child control
            // does not handle first.
            KeyDown += new KeyEventHandler(InternalPreviewKeyDown);
        }

        /// <summary>
        /// Drops the references to the connector, events and desktop; nothing in this control
        /// reloads them afterwards.
        /// </summary>
        public void Dispose()
        {
            Connector = null;
            Events = null;
            desktop = null;
        }

        private void InternalPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Removes this control from its desktop; desktop must still be set, so Escape
                // after Dispose cannot succeed.
                desktop.RemoveElement(this, false, true);
            }
        }

        public async Task ShowPosition(string databaseObjectName, string documentPosition)
        {
            documents.Clear();
            GridMain.Children.Clear();
            GridMain.ColumnDefinitions.Clear();

            // Any mode other than "2" uses the level-based path, which starts from an empty
            // documents list because of the clears above.
            if (await Connector.GetGlobalSetting(DatabaseObjectNames.Workflow_WorkflowAttribute_Mode) != "2")
            {
                await ShowPosition(databaseObjectName, documentPosition, 0);
                return;
            }

            // The legend is shown only on the grouped path; the fallback paths return before
            // reaching this line.
            gridLegend.Visibility = System.Windows.Visibility.Visible;
            string workflowGuid = string.Empty;

            // A workflow document record identifies the workflow itself, so its key is used
            // directly.
            if (string.Equals(databaseObjectName, DatabaseObjectNames.Workflow_Document))
            {
                workflowGuid = documentPosition;
            }
            else if (await Connector.ExistsFieldInDatabaseObject(databaseObjectName, DatabaseObjectNames.Workflow_WorkflowAttribute))
            {
                // Reads the single row whose Guid matches documentPosition and takes its workflow
                // attribute; if no row matches, workflowGuid stays empty and the server call below
                // still runs with it.
                var fieldNames = new Velrinex.Database.cFieldNames();
                fieldNames.Add(StandardFieldNames.Guid);
                fieldNames.Add(DatabaseObjectNames.Workflow_WorkflowAttribute);

                var table = new ServerConnectorDataTable(Connector, databaseObjectName, fieldNames);
                var filter = new Velrinex.Database.cFilter();
                filter.Comparisons.Add(new Velrinex.Database.cFilterComparison(StandardFieldNames.Guid, Velrinex.Types.eFieldComparison.Equal, documentPosition));
                await table.Open(filter, null);
                if (table.Rows.Count > 0)
                {
                    workflowGuid = ClientMethods.VarToString(table.Item(DatabaseObjectNames.Workflow_WorkflowAttribute));
                }
            }
            else
            {
                // Objects without the workflow field cannot be grouped, so they fall back to the
                // predecessor and follower walk.
                Trace.WriteLine($"The table {databaseObjectName} has no field {DatabaseObjectNames.Workflow_WorkflowAttribute}.");
                await ShowPosition(databaseObjectName, documentPosition, 0);
                return;
            }

            var parameters = new Velrinex.Database.cProcessParameters();
            var parameter = new Velrinex.Database.cProcessParameter();
            parameter.Name = DatabaseObjectNames.Workflow_WorkflowAttribute;
            parameter.Value = workflowGuid;
            parameters.Add(parameter);

            var flagParameter = new Velrinex.Database.cProcessParameter();
            flagParameter.Name = DatabaseObjectNames.Workflow_WorkflowAttribute_IsDataTable;
            flagParameter.Value = true;
            parameters.Add(flagParameter);

            // The server returns the grouped positions as a JSON string; null or empty leaves the
            // grid cleared, with only the legend visible.
            string functionValue = await Connector.DoObjectProcess(DatabaseObjectNames.Workflow_Document, DatabaseObjectNames.Client_GetWorkflowParameters, parameters);
            if (string.IsNullOrEmpty(functionValue))
            {
                return;
            }

            // Copying into a SortedDictionary orders the columns by ascending group key, for
            // example keys 3, 1, 2 give columns 1, 2, 3.
            var groups = new SortedDictionary<int, List<DocumentRecord>>(JsonConvert.DeserializeObject<GroupedPositions>(functionValue).Groups);
            foreach (var group in groups)
            {
                List<Document> doc = new List<Document>();
                string tableName = null;
                bool isDocument = false;

                foreach (DocumentRecord record in group.Value)
                {
                    // Caption and document flag come from the first record of a group and are
                    // reused for every record after it in that group.
                    if (tableName == null)
                    {
                        tableName = Connector.GetDatabaseObjectCaptionSingular(record.Reference);
                        isDocument = string.Equals(record.Position, DatabaseObjectNames.Workflow_Document);
                    }
                    doc.Add(new Document(tableName, record.DocumentNumber, record.Description, record.Quantity, isDocument, record.CriticalChange, record.IsEnabled));
                }

                // Groups with no records add no column.
                if (doc.Count > 0)
                {
                    documents.Add(doc);
                }
            }

            ShowDocuments();
        }

        /// <summary>
        /// Looks up one position by Guid, puts it at the front of documents as a one-card column
        /// and recurses with level 1 into the position its PositionValue points to. Because each
        /// deeper call inserts at index 0, the oldest predecessor ends up leftmost. Only the level
        /// 0 call adds the followers and renders. Errors are logged rather than thrown.
        /// </summary>
        public async Task ShowPosition(string databaseObjectName, string documentPosition, int level)
        {
            try
            {
                var fieldNames = new Velrinex.Database.cFieldNames();
                fieldNames.Add(StandardFieldNames.Guid);
                fieldNames.Add(StandardFieldNames.Name);
                fieldNames.Add(DatabaseObjectNames.Workflow_Document_Position_PositionValue);
                fieldNames.Add(DatabaseObjectNames.DatabaseObjectName);

                // Iterates over a copy, because fields missing from this object are removed from
                // fieldNames inside the loop.
                foreach (string fieldName in fieldNames.ToList())
                {
                    if (!await Connector.ExistsFieldInDatabaseObject(databaseObjectName, fieldName))
                    {
                        fieldNames.RemoveAll(name => string.Equals(name, fieldName));
                    }
                }

                var table_document = new ServerConnectorDataTable(Connector, databaseObjectName, fieldNames);
                var filter = new Velrinex.Database.cFilter();
                filter.Comparisons.Add(new Velrinex.Database.cFilterComparison(StandardFieldNames.Guid, Velrinex.Types.eFieldComparison.Equal, documentPosition));
                await table_document.Open(filter, null);

                if (table_document.Rows.Count > 0)
                {
                    List<Document> doc = new List<Document>();
                    string type = await Connector.DoObjectProcess(databaseObjectName, DatabaseObjectNames.Client_GetPositionClassName, null);
                    // A null class name returns at once, so at level 0 neither the followers nor
                    // the grid are built.
                    if (type == null)
                    {
                        return;
                    }

                    doc.Add(new Document(Connector.GetDatabaseObjectCaptionSingular(type), ClientMethods.VarToString(table_document.Item(StandardFieldNames.Name))));
                    documents.Insert(0, doc);

                    // An empty PositionValue marks the start of the chain and stops the recursion.
                    if (ClientMethods.VarToString(table_document.Item(DatabaseObjectNames.Workflow_Document_Position_PositionValue)) != string.Empty)
                    {
                        await ShowPosition(Connector.GetDatabaseObjectBaseName(ClientMethods.VarToString(table_document.Item(DatabaseObjectNames.DatabaseObjectName))), ClientMethods.VarToString(table_document.Item(DatabaseObjectNames.Workflow_Document_Position_PositionValue)), 1);
                    }
                }

                // Followers are appended after all predecessors, so the clicked position sits
                // between them.
                if (level == 0)
                {
                    await ShowFollowingPositions(databaseObjectName, documentPosition);
                    ShowDocuments();
                }
            }
            catch (Exception ex)
            {
                this.Log(ex, "The workflow of the position could not be loaded.", true, global::Common.Logging.LogLevel.Error);
            }
        }

        /// <summary>
        /// Each inner list becomes one column holding a 185-wide inner grid with one row per card.
        /// Columns are only added, so GridMain must be cleared before a second call.
        /// </summary>
        private void ShowDocuments()
        {
            int column = 0;
            foreach (var r in documents)
            {
                GridMain.ColumnDefinitions.Add(new ColumnDefinition());
                Grid colGrid = new Grid();
                colGrid.Width = 185;

                GridMain.Children.Add(colGrid);
                Grid.SetColumn(colGrid, column);
                int rowCount = 0;
                foreach (var doc in r)
                {
                    colGrid.RowDefinitions.Add(new RowDefinition());
                    var document = new VelrinexOrderProcessingDocument(Desktop, Connector, doc);
                    colGrid.Children.Add(document);
                    Grid.SetRow(document, rowCount);
                    rowCount++;
                }
                column++;
            }
        }

        /// <summary>
        /// Finds rows in the linked table whose workflow position Guid is positionGuid, adds each
        /// matching position as a card and recurses into it. Each call appends its own column
        /// before reading rows. With follower A (which has follower C) and follower B, the columns
        /// are [A,B], [C], [] for C and [] for B.
        /// </summary>
        private async Task ShowFollowingPositions(string positionDatabaseObjectName, string positionGuid)
        {
            var table = new ServerConnectorDataTable(Connector, Connector.GetLinkedTableName(positionDatabaseObjectName, DatabaseObjectNames.Workflow_WorkflowAttribute_Type));
            var filter = new Velrinex.Database.cFilter();
            filter.Comparisons.Add(new Velrinex.Database.cFilterComparison(DatabaseObjectNames.Workflow_WorkflowPositions_Guid, Velrinex.Types.eFieldComparison.Equal, positionGuid));
            await table.Open(filter, null);

            List<Document> doc = new List<Document>();
            // Added before any row is read, so a position without followers still adds an empty
            // column.
            documents.Add(doc);

            foreach (IDataRow row in table.Rows)
            {
                var fieldNames = new Velrinex.Database.cFieldNames();
                fieldNames.Add(StandardFieldNames.Guid);
                fieldNames.Add(StandardFieldNames.Name);

                var position_table = new ServerConnectorDataTable(Connector, Connector.GetDatabaseObjectBaseName(ClientMethods.VarToString(row[DatabaseObjectNames.Workflow_Document_Type])), fieldNames);
                var position_filter = new Velrinex.Database.cFilter();
                position_filter.Comparisons.Add(new Velrinex.Database.cFilterComparison(StandardFieldNames.Guid, Velrinex.Types.eFieldComparison.Equal, ClientMethods.VarToString(row[StandardFieldNames.UniqueNumber])));
                await position_table.Open(position_filter, null);

                // A row whose referenced position cannot be found adds no card and is not followed
                // further.
                if (position_table.Rows.Count <= 0)
                {
                    continue;
                }

                doc.Add(new Document(Connector.GetDatabaseObjectCaptionSingular(await Connector.DoObjectProcess(Connector.GetDatabaseObjectBaseName(ClientMethods.VarToString(row[DatabaseObjectNames.Workflow_Document_Type])), DatabaseObjectNames.Client_GetPositionClassName, null)), ClientMethods.VarToString(position_table.Item(StandardFieldNames.Name))));

                await ShowFollowingPositions(Connector.GetDatabaseObjectBaseName(ClientMethods.VarToString(row[DatabaseObjectNames.Workflow_Document_Type])), ClientMethods.VarToString(row[StandardFieldNames.UniqueNumber]));
            }
        }

        #region IPluginObject Members

        public bool Default
        {
            get;
            set;
        }

        public Velrinex.Client.Common.DataLayer.ServerClasses.IEvents Events
        {
            get;
            set;
        }

        public Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector Connector
        {
            get;
            set;
        }

        public void Init(Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector)
        {

        }

        /// <summary>
        /// No events are handled; the completed task lets callers await it.
        /// </summary>
        public Task DoEvent(Velrinex.Client.Common.DataLayer.ServerClasses.IEvent Event)
        {
            return Task.CompletedTask;
        }


        /// <summary>
        /// JSON shape of one record in a group; only Reference, Position, DocumentNumber,
        /// Description, Quantity, CriticalChange and IsEnabled are read here.
        /// </summary>
        private class DocumentRecord
        {
            public string Description { get; set; }

            public string Position { get; set; }

            public string DocumentNumber { get; set; }

            public string Reference { get; set; }

            public string Comment { get; set; }

            public int Quantity { get; set; }

            public string Unit { get; set; }

            public bool IsSelected { get; set; }

            public bool IsVisible { get; set; }

            public string Remarks { get; set; }

            public DocumentRecord Parent { get; set; }

            /// <summary>
            /// Binds to the JSON key written in the attribute, which is spelled differently from
            /// the property name.
            /// </summary>
            [JsonProperty("CritialChange")]
            public bool CriticalChange { get; set; }

            public bool IsEnabled { get; set; }
        }

        public Velrinex.Client.Windows.Controls.VelrinexDesktop Desktop
        {
            get
            {
                return desktop;
            }
            set
            {
                desktop = value;
            }
        }

        /// <summary>
        /// Does nothing; a call to Focus() on this type hides the inherited UIElement focus method.
        /// </summary>
        public void Focus()
        {
        }

        #endregion IPluginObject Members

        /// <summary>
        /// Top-level JSON object; Newtonsoft.Json parses the group keys into ints.
        /// </summary>
        private class GroupedPositions
        {
            public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<
Velrinex.Client.VelrinexShowWorkflow.DocumentRecord>> Groups
            {
                get; set;
            }
        }
    }
}
