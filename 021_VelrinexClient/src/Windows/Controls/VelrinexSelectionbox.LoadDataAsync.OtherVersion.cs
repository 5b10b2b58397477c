/*
 * Works out a true-or-false value for the bound table and passes it to InstanceHolder535 with
 * Slot07. The table's cache string is checked against three markers: two give a result at once,
 * the third continues, and any other value stops. On the path that continues, a text is taken from
 * a cached object setting or a fetched design setting. Field names and field definitions for the
 * table are then loaded, and the result depends on the table name or on how many field names are
 * missing or not text.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
namespace Velrinex.Client.Windows.Controls
{
  public partial class VelrinexSelectionbox : System.Windows.Controls.UserControl, IDisposable
  {
    /// <summary>
    /// Any return before a call to InstanceHolder535 leaves that value as it was.
    /// </summary>
    private async Task LoadDataAsync()
    {
      if (StaticSelfHolder13.Invoke(this, StaticSelfHolder13.Instance08) != null)
      {
        // When the holder object exists, its Secondary connector is stored on this control through
        // StateHolder402. Otherwise the control's own Primary connector must exist or the method
        // stops.
        StateHolder402.Invoke(this, ConnectorAccessor2.Invoke(StaticSelfHolder13.Invoke(this, StaticSelfHolder13.Instance08), ConnectorAccessor2.Secondary), StateHolder402.Setter);
      }
      else if (ConnectorAccessor2.Invoke(this, ConnectorAccessor2.Primary) == null)
      {
        return;
      }
      string tableName = BarItemReader.Invoke(this, BarItemReader.Getter);
      string cacheString = InstanceHolder303.Invoke(ConnectorAccessor2.Invoke(this, ConnectorAccessor2.Primary), tableName, InstanceHolder303.Slot09);
      if (StringOps.Invoke(cacheString, NameLookup.Invoke(170298, NameLookup.SharedInstance1), StringOps.Default))
      {
        InstanceHolder535.Invoke(this, false, InstanceHolder535.Slot07);
        return;
      }
      if (StringOps.Invoke(cacheString, NameLookup.Invoke(170374, NameLookup.SharedInstance1), StringOps.Default))
      {
        InstanceHolder535.Invoke(this, true, InstanceHolder535.Slot07);
        return;
      }
      // Only the third marker lets loading continue; any other cache string ends here with no
      // result.
      if (!StringOps.Invoke(cacheString, NameLookup.Invoke(170450, NameLookup.SharedInstance1), StringOps.Default))
      {
        return;
      }
      string text = string.Empty;
      VelrinexDesktop desktop = null;
      if (detailView != null)
      {
        desktop = InstanceHolder167.Invoke(detailView, InstanceHolder167.Instance10);
      }
      if (desktop != null)
      {
        // This call is awaited before any settings are read, so it finishes first.
        await Window2.Invoke(NameResolver.Invoke(desktop, NameResolver.Getter), tableName, 1, Window2.Third);
        CObjectSetting objectSetting = null;
        // The cached object setting is used when this lookup succeeds. Otherwise the design
        // setting is fetched, as in the branch without a desktop.
        if (InstanceHolder30.Invoke(InstanceHolder363.Invoke(NotificationHub2.Invoke(ConnectorAccessor2.Invoke(this, ConnectorAccessor2.Primary), NotificationHub2.Instance), InstanceHolder363.Instance), tableName, ref objectSetting, InstanceHolder30.Slot01))
        {
          text = InstanceHolder282.Invoke(objectSetting, InstanceHolder282.Instance11);
        }
        else
        {
          IObjectDesignSetting designSetting = await FontCatalog.Invoke(ConnectorAccessor2.Invoke(this, ConnectorAccessor2.Primary), tableName, true, true, NameLookup.Invoke(17128, NameLookup.SharedInstance1), FontCatalog.Instance);
          text = SingletonHolder95.Invoke(designSetting, SingletonHolder95.Instance18);
        }
      }
      else
      {
        IObjectDesignSetting designSetting = await FontCatalog.Invoke(ConnectorAccessor2.Invoke(this, ConnectorAccessor2.Primary), tableName, true, true, NameLookup.Invoke(17128, NameLookup.SharedInstance1), FontCatalog.Instance);
        text = SingletonHolder95.Invoke(designSetting, SingletonHolder95.Instance18);
      }
      // If RowCountReader gives zero or fewer rows for the text, there is no result.
      if (RowCountReader.Invoke(text, RowCountReader.Getter) <= 0)
      {
        return;
      }
      CGridColumnDefinitions cGridColumnDefinition = null;
      Velrinex.Database.cFieldNames cFieldNames = FieldNamesBuilder.Invoke(ConnectorAccessor2.Invoke(this, ConnectorAccessor2.Primary), tableName, text, ref cGridColumnDefinition, FieldNamesBuilder.Builder);
      Velrinex.Database.cFields cFields = await SyncScheduler.Invoke(ConnectorAccessor2.Invoke(this, ConnectorAccessor2.Primary), tableName, SyncScheduler.Instance);
      int count = 0;
      // These four table names force true, but only after the field names and fields above have
      // been loaded.
      if (StringOps.Invoke(tableName, NameLookup.Invoke(80064, NameLookup.SharedInstance1), StringOps.Default)
        || StringOps.Invoke(tableName, NameLookup.Invoke(81228, NameLookup.SharedInstance1), StringOps.Default)
        || StringOps.Invoke(tableName, NameLookup.Invoke(81258, NameLookup.SharedInstance1), StringOps.Default)
        || StringOps.Invoke(tableName, NameLookup.Invoke(97620, NameLookup.SharedInstance1), StringOps.Default))
      {
        InstanceHolder535.Invoke(this, true, InstanceHolder535.Slot07);
        return;
      }
      if (cFieldNames == null)
      {
        InstanceHolder535.Invoke(this, false, InstanceHolder535.Slot07);
        return;
      }
      // Counts each field name that is missing from cFields or whose field type isn't Text. A name
      // that appears twice in cFieldNames is counted once for each time it appears.
      foreach (string current in cFieldNames)
      {
        if (!InstanceHolder232.Invoke(cFields, current, InstanceHolder232.Instance15))
        {
          count++;
        }
        else if (StateHolder94.Invoke(InstanceHolder103.Invoke(cFields, current, InstanceHolder103.Slot01), StateHolder94.Holder94Slot02) != eFieldType.Text)
        {
          count++;
        }
      }
      // For example, six names with two missing and three non-text give a count of 5, so the
      // result is true; a count of 4 gives false.
      InstanceHolder535.Invoke(this, count > 4, InstanceHolder535.Slot07);
    }
  }
}
