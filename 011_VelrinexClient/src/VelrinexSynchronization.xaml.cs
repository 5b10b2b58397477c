/*
 * Hosts a closable synchronization view that copies records of a database object between two
 * server connectors and reports progress in a list box. The connector passed to Init is kept
 * privately, while the Connector property holds a second one, and the two sync routines use them
 * in opposite directions. SynchronizeTable reads changed rows through the Init connector and
 * inserts or updates them through Connector, matched by ruid. SynchronizeBackTable reads through
 * Connector and writes only backfield1 and backfield2 back through the Init connector. Both
 * connectors, and Desktop for the Escape key, must be set before these routines run.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client
{
   /// <summary>
   /// Interaktionslogik für VelrinexSynchronization.xaml
   /// </summary>
   public partial class VelrinexSynchronization : UserControl, IPluginObject, IDesktopUserControl
   {
      public bool      IsCloseable => true;
      /// <summary>
      /// Lower bound for the change filter in SynchronizeTable; starts at DateTime.MinValue and is
      /// overwritten by SynchronizeBackTable, so a later SynchronizeTable call uses that date
      /// instead.
      /// </summary>
      private DateTime _syncedsince = DateTime.MinValue;

      public VelrinexSynchronization()
      {
         InitializeComponent();

         // Preview (tunnelling) handling lets Escape close the view even while a child control has
         // focus.
         PreviewKeyDown += OnPreviewKeyDown;
      }

      #region IDesktopUserControl Members

      private VelrinexDesktop     _desktop;
      public VelrinexDesktop Desktop
      {
         get { return this._desktop; }
         set { this._desktop = value; }
      }

      /// <summary>
      /// Set only by Init; SynchronizeTable reads from it and SynchronizeBackTable writes to it.
      /// </summary>
      private IServerConnector _serverConnector;
      /// <summary>
      /// Backing field of Connector; the opposite side of each transfer from the Init connector.
      /// </summary>
      private IServerConnector _connector;
      public void Focus()
      {
      }

      #endregion

      #region IPluginObject Members

      public IServerConnector Connector
      {
         get
         {
            return this._connector;
         }

         set
         {
            this._connector = value;
         }
      }

      bool _default;

      public bool Default
      {
         get
         {
            return this._default;
         }
         set
         {
            this._default = value;
         }
      }

      public Task DoEvent(IEvent @event)
      {
         return Task.CompletedTask;
      }

      private IEvents _events;
      public IEvents Events
      {
         get
         {
            return this._events;
         }

         set
         {
            this._events = value;
         }
      }

      public void Init(IServerConnector connector)
      {
         this._serverConnector = connector;
      }

      #endregion

      #region Event Handlers

      private void OnPreviewKeyDown( object sender, KeyEventArgs e )
      {
         switch ( e.Key )
         {
            case Key.Escape:

               // Requires Desktop to have been assigned first, otherwise this dereferences null.
               this._desktop.RemoveElement( this, false, true );
               break;
         }
      }

      #endregion

      #region Buttons

      private void ButtonSynchronize_Click(object sender, RoutedEventArgs e)
      {
         throw new Exception( "Test" );
      }
      #endregion


      #region private

      /// <summary>
      /// Turns DBNull.Value from a data row into null before it is written to a field; any other
      /// value passes through as is.
      /// </summary>
      private object DbNullToNull(object value)
      {
         if (value == DBNull.Value)
            return null;

         return value;
      }

      /// <summary>
      /// Delta synchronization with no progress prefix.
      /// </summary>
      private async Task SynchronizeTable(string objectName, cFilter filter)
      {
         await SynchronizeTable(objectName, filter, string.Empty, false);
      }

      /// <summary>
      /// preText is put in front of each progress line; bAll set to true skips the change filter
      /// and takes every row that matches filter.
      /// </summary>
      private async Task SynchronizeTable(string objectName, cFilter filter, string preText, bool bAll)
      {
         var caption = Connector.GetDatabaseObjectCaptionPlural(objectName);

         // Adds one status line; the progress and finish messages below replace this last item, so
         // each table keeps a single line in the list box.
         ListBoxObjects.Items.Add(string.Format(Properties.Resources.SynchronizationStarted, preText, caption));
         ListBoxObjects.UpdateLayout();

         if (!bAll)
         {
            //Standardfall: nur Objekte mitnehmen, deren Wert größer dem letzten Abgleichdatum
            var changedFilter = new cFilter();
            changedFilter.Comparisons.Add(new cFilterComparison("changed", Types.eFieldComparison.Greater, _syncedsince));
            changedFilter.Comparisons.Add(new cFilterComparison(Types.eFieldConjunction.OR, "datefield", Types.eFieldComparison.Greater, _syncedsince));
            changedFilter.Comparisons.Add(new cFilterComparison(Types.eFieldConjunction.OR, "changed", Types.eFieldComparison.IsEmpty, null));

            if (filter == null)
               filter = new cFilter();

            // The three conditions form one nested group, so they are ORed with each other but
            // combined as a unit with the caller's comparisons. The caller's filter object itself
            // is extended.
            filter.Comparisons.Add(new cFilterComparison(changedFilter));
         }

         var dataTable = new ServerConnectorDataTable( this._serverConnector, objectName );
         await dataTable.Open(filter);

         cFields writeFields = new cFields();
         int i = 1;

         // Only fields that also exist on the target object are copied, so source-only columns are
         // dropped.
         var targetFields = await Connector.GetObjectFields(objectName);
         var fields = new cFields();
         foreach (var fx in dataTable.Fields.Where(x => targetFields.ContainsKey(x.Key)))
            fields.Add(fx.Key, fx.Value);

         foreach (IDataRow row in dataTable.Rows)
         {
            // Refreshes the status line every tenth row; with 25 rows it shows 10 of 25 and 20 of
            // 25, then the finish message.
            if (i % 10 == 0)
            {
               ListBoxObjects.Items.RemoveAt(ListBoxObjects.Items.Count - 1);
               ListBoxObjects.Items.Add(string.Format(Properties.Resources.SynchronizationProgress, preText, caption, i, dataTable.Rows.Count));
               ListBoxObjects.UpdateLayout();
            }

            i++;

            // The lookup needs only ruid, plus datefield when the object has one, for the date
            // comparison below.
            var fieldNames = new cFieldNames { "ruid" };
            if (fields.ContainsKey("datefield"))
               fieldNames.Add("datefield");

            var existing = new ServerConnectorDataTable(Connector, objectName, fieldNames);
            var existingFilter = new cFilter();
            existingFilter.Comparisons.Add(new cFilterComparison("ruid", Types.eFieldComparison.Equal, row["ruid"]));
            await existing.Open(existingFilter);

            bool update = false;
            // An existing target row is updated when the object has no datefield, when the source
            // date is null, or when source and target dates give the same string; otherwise it is
            // skipped. A missing row is inserted.
            if (existing.RowCount > 0)
            {
               if (!fields.ContainsKey("datefield") || DbNullToNull(row["datefield"]) == null)
                  update = true;
               else if (string.Equals(Convert.ToString(row["datefield"]), Convert.ToString(existing.Fields["datefield"].Value)))
                  update = true;
            }

            if (existing.Rows.Count != 0 && !update)
               continue;

            // The same writeFields instance is reused for every row, and each copied field is
            // overwritten for each row.
            foreach (var fx in fields)
               writeFields[fx.Key].Value = DbNullToNull(row[fx.Key]);

            // A failing write is logged and the loop goes on with the next row, so one bad record
            // does not stop the table.
            try
            {
               if (update)
                  await Connector.EditUpdateRecord(objectName, row["ruid"].ToString(), writeFields, true);
               else
                  await Connector.InsertRecord(objectName, writeFields, true);
            }
            catch (Exception e)
            {
               this.LogException(e, "Cannot execute VelrinexSynchronization");
            }
         }

         {
            // Replaces the last progress line with the finished message; if the status line added
            // at the start is still the last item, that is the one replaced.
            ListBoxObjects.Items.RemoveAt(ListBoxObjects.Items.Count - 1);
            ListBoxObjects.Items.Add(string.Format(Properties.Resources.SynchronizationFinished, preText, caption));
            ListBoxObjects.UpdateLayout();
         }
      }

      /// <summary>
      /// Pushes the two back fields of every row changed since the fixed date below from Connector
      /// to the Init connector.
      /// </summary>
      private async Task SynchronizeBackTable(string objectName, cFilter filter )
      {
         var caption = Connector.GetDatabaseObjectCaptionPlural( objectName );

         ListBoxObjects.Items.Add( string.Format( Properties.Resources.SynchronizationStarted, string.Empty, caption ) );
         ListBoxObjects.UpdateLayout();

         // Fixed lower bound; it is stored in the shared field, so it also holds for later
         // SynchronizeTable calls.
         _syncedsince = new DateTime( 1900, 5, 1 );

         var changedFilter = new cFilter();
         changedFilter.Comparisons.Add( new cFilterComparison( "changed", Types.eFieldComparison.Greater, _syncedsince ) );
         changedFilter.Comparisons.Add( new cFilterComparison( Types.eFieldConjunction.OR, "datefield", Types.eFieldComparison.Greater, _syncedsince ) );
         changedFilter.Comparisons.Add( new cFilterComparison( Types.eFieldConjunction.OR, "changed", Types.eFieldComparison.IsEmpty, null ) );

         if ( filter == null )
            filter = new cFilter();

         filter.Comparisons.Add( new cFilterComparison( changedFilter ) );

         var dataTable = new ServerConnectorDataTable( Connector, objectName );
         await dataTable.Open( filter );

         cFields writeFields = new cFields();
         int i = 1;

         var targetFields = await this._serverConnector.GetObjectFields( objectName );
         var fields = new cFields();
         foreach ( var fx in dataTable.Fields.Where( x => targetFields.ContainsKey( x.Key ) ) )
         {
            // Only these two columns are written back, and only if the target object also has
            // them.
            if ( fx.Key == "backfield1" || fx.Key == "backfield2" )
               fields.Add( fx.Key, fx.Value );
         }

         foreach ( IDataRow row in dataTable.Rows )
         {
            if ( i % 10 == 0 )
            {
               ListBoxObjects.Items.RemoveAt( ListBoxObjects.Items.Count - 1 );
               ListBoxObjects.Items.Add( string.Format( Properties.Resources.SynchronizeBackProgress, caption, i, dataTable.Rows.Count ) );
               ListBoxObjects.UpdateLayout();
            }

            i++;

            var fieldNames = new cFieldNames { "ruid" };
            if ( fields.ContainsKey( "datefield" ) )
               fieldNames.Add( "datefield" );

            var existing = new ServerConnectorDataTable( this._serverConnector, objectName, fieldNames );
            var existingFilter = new cFilter();
            existingFilter.Comparisons.Add( new cFilterComparison( "ruid", Types.eFieldComparison.Equal, row["ruid"] ) );
            await existing.Open( existingFilter );

            // A row missing on the target is only reported to the debug output; the update below
            // is still attempted.
            if ( existing.RowCount <= 0 )
               Debug.WriteLine( Properties.Resources.SynchronizeBackRowMissing );

            foreach ( var fx in fields )
               writeFields[fx.Key].Value = DbNullToNull( row[fx.Key] );

            try
            {
               // Always an update keyed by ruid; no insert is done in this direction.
               await this._serverConnector.EditUpdateRecord( objectName, row["ruid"].ToString(), writeFields, true );
            }
            catch ( Exception e )
            {
               this.LogException( e, "Cannot synchronize back" );
            }
         }

         ListBoxObjects.Items.RemoveAt( ListBoxObjects.Items.Count - 1 );
         ListBoxObjects.Items.Add( string.Format( Properties.Resources.SynchronizeBackFinished, caption ) );
         ListBoxObjects.UpdateLayout();
      }

      #endregion

   }
}
