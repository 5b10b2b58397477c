/*
 * Lists eleven fixed document types and copies form settings from a source set of tables onto
 * whichever types the user selects. Start fills the list box through LoadData; either button then
 * calls CopyFrom with a master, position and document table as the source. CopyFrom reopens the
 * settings rows of each source table and passes them to CopyDetails, which rewrites table names
 * inside object names and values and then inserts or updates the matching settings row of the
 * target table. The Connector and Desktop properties must be set before Start or any button click,
 * because every server call and the Escape handler go through them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Localization;
using System.Collections;
using static Velrinex.Client.Common.Database.DatabaseTableNames;
using Velrinex.Database;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Types;

namespace Velrinex.Client
{
    /// <summary>
    /// Interaktionslogik für VelrinexCopyDocumentSettings.xaml
    /// </summary>

    public partial class VelrinexCopyDocumentSettings : UserControl, IPluginObject, IPluginObjectBase, IDesktopUserControl
    {
        private VelrinexDesktop _desktop = null;
        private IServerConnector _connector = null;
        private IEvents _events = null;
        private bool _Default = false;
        public bool IsCloseable
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Assigning the desktop at once applies its styles and refreshes its layout, so the value
        /// must not be null.
        /// </summary>
        public VelrinexDesktop Desktop
        {
            set
            {
                _desktop = value;
                _desktop.ApplyStyles();
                _desktop.RefreshLayout();
            }
            get
            {
                return _desktop;
            }
        }
        public void Focus()
        {

        }
        public IServerConnector Connector
        {
            set
            {
                _connector = value;
            }
            get
            {
                return _connector;
            }
        }
        public bool Default
        {
            set
            {
                _Default = value;
            }
            get
            {
                return _Default;
            }
        }
        /// <summary>
        /// Every event is ignored and reported as already finished.
        /// </summary>
        public Task DoEvent(IEvent @event)
        {
            return Task.CompletedTask;
        }
        public IEvents Events
        {
            set
            {
                _events = value;

            }
            get
            {
                return _events;
            }
        }

        /// <summary>
        /// Does nothing; the connector used by LoadData and CopyFrom comes only from the Connector
        /// property.
        /// </summary>
        public void Init(IServerConnector connector)
        {

        }

        /// <summary>
        /// Escape closes the control through the desktop, so this needs Desktop to have been set.
        /// </summary>
        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                _desktop.RemoveElement(this, false, true);
            }
        }

        /// <summary>
        /// Any failure while loading is logged as an error and not passed on, leaving the list
        /// partly or wholly empty.
        /// </summary>
        public void Start()
        {
            try
            {
                LoadData();
            }
            catch (Exception excp)
            {
                this.Log(excp, Properties.Resources.Exception, true, global::Common.Logging.LogLevel.Error);
            }
        }

        /// <summary>
        /// Each item asks the server for its caption as it is built, so this runs one lookup per
        /// type. The list is not cleared first, so a second call would add all eleven entries
        /// again.
        /// </summary>
        private void LoadData()
        {
            DocumentTypeItem item;
            // The arguments are the master table, position table and document table of one type,
            // read back later as Name, GetKey and GetGroup.
            item = new DocumentTypeItem(Connector, DOCUMENTTYPE01_TABLE, DOCUMENTTYPE01_POSITION_TABLE, DOCUMENTTYPE01_DOCUMENT_TABLE);
            ListBoxDocumentTypes.Items.Add(item);
            item = new DocumentTypeItem(Connector, DOCUMENTTYPE02_TABLE, DOCUMENTTYPE02_POSITION_TABLE, DOCUMENTTYPE02_DOCUMENT_TABLE);
            ListBoxDocumentTypes.Items.Add(item);
            item = new DocumentTypeItem(Connector, DOCUMENTTYPE03_TABLE, DOCUMENTTYPE03_POSITION_TABLE, DOCUMENTTYPE03_DOCUMENT_TABLE);
            ListBoxDocumentTypes.Items.Add(item);
            item = new DocumentTypeItem(Connector, DOCUMENTTYPE04_TABLE, DOCUMENTTYPE04_POSITION_TABLE, DOCUMENTTYPE04_DOCUMENT_TABLE);
            ListBoxDocumentTypes.Items.Add(item);
            item = new DocumentTypeItem(Connector, DOCUMENTTYPE05_TABLE, DOCUMENTTYPE05_POSITION_TABLE, DOCUMENTTYPE05_DOCUMENT_TABLE);
            ListBoxDocumentTypes.Items.Add(item);
            item = new DocumentTypeItem(Connector, DOCUMENTTYPE06_TABLE, DOCUMENTTYPE06_POSITION_TABLE, DOCUMENTTYPE06_DOCUMENT_TABLE);
            ListBoxDocumentTypes.Items.Add(item);
            item = new DocumentTypeItem(Connector, DOCUMENTTYPE07_TABLE, DOCUMENTTYPE07_POSITION_TABLE, DOCUMENTTYPE07_DOCUMENT_TABLE);
            ListBoxDocumentTypes.Items.Add(item);
            item = new DocumentTypeItem(Connector, DOCUMENTTYPE08_TABLE, DOCUMENTTYPE08_POSITION_TABLE, DOCUMENTTYPE08_DOCUMENT_TABLE);
            ListBoxDocumentTypes.Items.Add(item);
            item = new DocumentTypeItem(Connector, DOCUMENTTYPE09_TABLE, DOCUMENTTYPE09_POSITION_TABLE, DOCUMENTTYPE09_DOCUMENT_TABLE);
            ListBoxDocumentTypes.Items.Add(item);
            item = new DocumentTypeItem(Connector, DOCUMENTTYPE10_TABLE, DOCUMENTTYPE10_POSITION_TABLE, DOCUMENTTYPE10_DOCUMENT_TABLE);
            ListBoxDocumentTypes.Items.Add(item);
            item = new DocumentTypeItem(Connector, DOCUMENTTYPE11_TABLE, DOCUMENTTYPE11_POSITION_TABLE, DOCUMENTTYPE11_DOCUMENT_TABLE);
            ListBoxDocumentTypes.Items.Add(item);
        }

        /// <summary>
        /// Uses the position-values master, position and document tables as the source of the copy.
        /// </summary>
        private async void ButtonSetValues_Click(object sender, RoutedEventArgs e)
        {
            await CopyFrom(sender, POSITIONVALUES_TABLE, POSITIONVALUES_POSITION_TABLE, POSITIONVALUES_DOCUMENT_TABLE);
        }

        /// <summary>
        /// For each selected document type, in selection order, the settings of the three source
        /// tables are copied onto the type's own three tables. A failure stops the loop at once;
        /// rows already written stay written, and only the error message is shown.
        /// </summary>
        private async Task CopyFrom(object sender, string masterTable, string positionTable, string documentTable)
        {
            ServerConnectorDataTable table;
            ServerConnectorDataTable tableSettings;
            IActiveUserInfo userInfo;
            cFilter filter;
            Button button;
            int counter;

            try
            {
                // The finally block turns the wait cursor off again on both success and failure.
                ClientMethods.WaitCursor(true);
                userInfo = Connector.GetActiveUserData();
                // Reads the user rows whose name equals the login name; the copy below runs once
                // per returned row, so with no match nothing is copied.
                table = new ServerConnectorDataTable(Connector, cDatabaseObjectNames.Users);
                filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison(cConstants.FIELD_Tuser_User_Name, eFieldComparison.Equal, Connector.LoginData.Username));
                await table.Open(filter, null);
                counter = 1;
                // With nothing selected, the loop is skipped and only the finished message
                // appears.
                foreach (DocumentTypeItem item in ListBoxDocumentTypes.SelectedItems)
                {
                    button = sender as Button;
                    if (button != null)
                    {
                        // The sender button shows progress with the current position and the
                        // total; for the second of three selected types the arguments are 2 and 3.
                        button.Content = string.Format(Properties.Resources.CopyDocumentSettingsProgress, counter, ListBoxDocumentTypes.SelectedItems.Count);
                        button.UpdateLayout();
                    }
                    foreach (IDataRow dataRow in (IEnumerable<IDataRow>)table.Rows)
                    {
                        // One settings table is reused and reopened three times, once for each
                        // source table.
                        tableSettings = new ServerConnectorDataTable(Connector, FORMSETTINGS_TABLE);

                        filter = new cFilter();
                        // Settings whose object name equals the excluded name are never copied.
                        filter.Comparisons.Add(new cFilterComparison(FORMSETTINGS_OBJECTNAME_FIELD, eFieldComparison.Unequal, FORMSETTINGS_OBJECTNAME_EXCLUDED));
                        filter.Comparisons.Add(new cFilterComparison(FORMSETTINGS_TABLENAME_FIELD, eFieldComparison.Equal, Connector.GetDatabaseObjectBaseName(masterTable)));
                        await tableSettings.Open(filter, null);
                        // Master settings: the source master name becomes the item's Name, and
                        // inside the detail value the source position and document table names
                        // become the item's position and document tables.
                        await CopyDetails(tableSettings, masterTable, string.Empty, item.Name, string.Empty, positionTable, item.GetKey(), documentTable, item.GetGroup());

                        filter = new cFilter();
                        filter.Comparisons.Add(new cFilterComparison(FORMSETTINGS_OBJECTNAME_FIELD, eFieldComparison.Unequal, FORMSETTINGS_OBJECTNAME_EXCLUDED));
                        filter.Comparisons.Add(new cFilterComparison(FORMSETTINGS_TABLENAME_FIELD, eFieldComparison.Equal, Connector.GetDatabaseObjectBaseName(positionTable)));
                        await tableSettings.Open(filter, null);
                        // Position settings: the source position table name becomes the item's
                        // position table, and the source master name within it becomes the item's
                        // Name.
                        await CopyDetails(tableSettings, positionTable, masterTable, item.GetKey(), item.Name, string.Empty, string.Empty, string.Empty, string.Empty);

                        filter = new cFilter();
                        filter.Comparisons.Add(new cFilterComparison(FORMSETTINGS_OBJECTNAME_FIELD, eFieldComparison.Unequal, FORMSETTINGS_OBJECTNAME_EXCLUDED));
                        filter.Comparisons.Add(new cFilterComparison(FORMSETTINGS_TABLENAME_FIELD, eFieldComparison.Equal, Connector.GetDatabaseObjectBaseName(documentTable)));
                        await tableSettings.Open(filter, null);
                        // Document settings follow the same pattern, mapping the source document
                        // table to the item's document table.
                        await CopyDetails(tableSettings, documentTable, masterTable, item.GetGroup(), item.Name, string.Empty, string.Empty, string.Empty, string.Empty);

                        tableSettings = null;
                    }
                    counter = counter + 1;
                }
                // Reached only if every selected type was copied without an exception.
                VelrinexMessageBox.Show(Properties.Resources.CopyDocumentSettingsFinished);
                table = null;
            }
            catch (Exception excp)
            {
                VelrinexMessageBox.Show(string.Format(Properties.Resources.CopyDocumentSettingsError, excp.Message));
                this.LogError(excp);
            }
            finally
            {
                ClientMethods.WaitCursor(false);
            }
        }

        /// <summary>
        /// Each source settings row is written to the target table under a renamed object name,
        /// matched on object name, table name, owner and kind. The three optional pairs after the
        /// first two are used only for the detail row's value; an empty "from" name skips that
        /// replacement.
        /// </summary>
        private async Task CopyDetails(IServerConnectorDataTable tableSettingsFrom, string databaseObjectNameFrom, string masterDatabaseObjectNameFrom, string databaseObjectNameTo, string masterDatabaseObjectNameTo, string formV2DetailFrom, string formV2DetailTo, string formV2DetailFromDocuments, string formV2DetailToDocuments)
        {
            string tableNameTo;
            string databaseObjectName;
            string value;
            ServerConnectorDataTable table;
            cFilter filter;

            // Every new or updated row is stored under the base name of the target object.
            tableNameTo = Connector.GetDatabaseObjectBaseName(databaseObjectNameTo);
            foreach (IDataRow row in (IEnumerable<IDataRow>)tableSettingsFrom.Rows)
            {
                // Every occurrence of the source name is replaced. For example, with source "A"
                // and target "B", an object name "A.Grid" becomes "B.Grid". The master name is
                // replaced afterwards, so a name containing both is rewritten in both places.
                databaseObjectName = row[FORMSETTINGS_OBJECTNAME_FIELD].ToString().Replace(databaseObjectNameFrom, databaseObjectNameTo);
                // The empty-string check is needed because String.Replace throws on an empty old
                // value; an empty master name means no master rewriting.
                if (masterDatabaseObjectNameFrom != string.Empty)
                {
                    databaseObjectName = databaseObjectName.Replace(masterDatabaseObjectNameFrom, masterDatabaseObjectNameTo);
                }
                // Looks for a target row with the same renamed object name, target table, owner
                // and kind, so repeated runs overwrite instead of duplicating.
                table = new ServerConnectorDataTable(Connector, FORMSETTINGS_TABLE);
                filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison(FORMSETTINGS_OBJECTNAME_FIELD, eFieldComparison.Equal, databaseObjectName));
                filter.Comparisons.Add(new cFilterComparison(FORMSETTINGS_TABLENAME_FIELD, eFieldComparison.Equal, tableNameTo));
                filter.Comparisons.Add(new cFilterComparison(FORMSETTINGS_OWNER_FIELD, eFieldComparison.Equal, row[FORMSETTINGS_OWNER_FIELD]));
                filter.Comparisons.Add(new cFilterComparison(FORMSETTINGS_KIND_FIELD, eFieldComparison.Equal, row[FORMSETTINGS_KIND_FIELD]));
                await table.Open(filter, null);

                // An existing row keeps its key fields and caption. Only a new row gets them, with
                // the caption taken from the source.
                if (table.RowCount > 0)
                {
                    await table.Edit();
                }
                else
                {
                    await table.AddNew();
                    await table.SetFieldValue(FORMSETTINGS_TABLENAME_FIELD, tableNameTo);
                    await table.SetFieldValue(FORMSETTINGS_OBJECTNAME_FIELD, databaseObjectName);
                    await table.SetFieldValue(FORMSETTINGS_CAPTION_FIELD, row[FORMSETTINGS_CAPTION_FIELD]);
                    await table.SetFieldValue(FORMSETTINGS_OWNER_FIELD, row[FORMSETTINGS_OWNER_FIELD]);
                    await table.SetFieldValue(FORMSETTINGS_KIND_FIELD, row[FORMSETTINGS_KIND_FIELD]);
                }

                // The comparison uses the renamed object name. Only the row with the detail object
                // name has table names rewritten inside its value; all other values are copied
                // unchanged.
                if (databaseObjectName == FORMSETTINGS_DETAIL_OBJECTNAME)
                {
                    value = row[FORMSETTINGS_VALUE_FIELD].ToString().Replace(databaseObjectNameFrom, databaseObjectNameTo);
                    // These replacements run after the own-table replacement, so a name already
                    // rewritten there is not matched again.
                    if (formV2DetailFrom != string.Empty)
                    {
                        value = value.Replace(formV2DetailFrom, formV2DetailTo);
                    }
                    if (formV2DetailFromDocuments != string.Empty)
                    {
                        value = value.Replace(formV2DetailFromDocuments, formV2DetailToDocuments);
                    }
                    await table.SetFieldValue(FORMSETTINGS_VALUE_FIELD, value);
                }
                else
                {
                    value = row[FORMSETTINGS_VALUE_FIELD].ToString();
                    await table.SetFieldValue(FORMSETTINGS_VALUE_FIELD, value);
                }
                // The data field is copied as it is, with no renaming, and each row is saved
                // before the next source row is read.
                await table.SetFieldValue(FORMSETTINGS_DATA_FIELD, row[FORMSETTINGS_DATA_FIELD]);
                await table.Update();
            }
        }

        /// <summary>
        /// Uses document type 10's tables as the source. If type 10 is also selected, its names map
        /// onto themselves and its rows are rewritten with their own values.
        /// </summary>
        private async void ButtonSetValuesPurchase_Click(object sender, RoutedEventArgs e)
        {
            await CopyFrom(sender, DOCUMENTTYPE10_TABLE, DOCUMENTTYPE10_POSITION_TABLE, DOCUMENTTYPE10_DOCUMENT_TABLE);
        }

        private partial class DocumentTypeItem
        {
            private readonly string _DatabaseNameFrom;
            private readonly string _DatabaseNameTo;
            private readonly string _Identity;
            private string _Caption;

            /// <summary>
            /// One document type: its master table (the identity), its position table and its
            /// document table; the caption is the master table's caption on the server.
            /// </summary>
            public DocumentTypeItem(IServerConnector connector, string identity, string databaseNameFrom, string databaseNameTo)
            {
                _Identity = identity;
                _DatabaseNameFrom = databaseNameFrom;
                _DatabaseNameTo = databaseNameTo;
                _Caption = connector.GetDatabaseObjectCaptionSingular(identity);
            }

            /// <summary>
            /// The first constructor argument, which LoadData fills with the master table name.
            /// </summary>
            public string Name
            {
                get
                {
                    return _Identity;
                }
            }
            /// <summary>
            /// The second constructor argument, which LoadData fills with the position table name.
            /// </summary>
            public string GetKey()
            {
                return _DatabaseNameFrom;
            }
            /// <summary>
            /// The third constructor argument, which LoadData fills with the document table name.
            /// </summary>
            public string GetGroup()
            {
                return _DatabaseNameTo;
            }
            /// <summary>
            /// Starts as the server caption read in the constructor and can be overwritten
            /// afterwards.
            /// </summary>
            public string Caption
            {
                get
                {
                    return _Caption;
                }
                set
                {
                    _Caption = value;
                }
            }
        }

    }
}
