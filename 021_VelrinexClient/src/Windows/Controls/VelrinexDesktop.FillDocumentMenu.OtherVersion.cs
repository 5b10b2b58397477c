/*
 * Closes the open document and returns to the home desktop, or builds a popup menu of the current
 * table's child database objects. After closing, the title, toolbar, tab metadata, navigation
 * buttons and breadcrumb are refreshed from the home desktop's content. The menu is anchored at
 * the document title, and selections are routed to Subtables_DoMethod.
 */
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Helpers;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Velrinex.Client.Windows.Controls.Version_2;
using Velrinex.Client.Windows.Controls.Version_2.UserSettings;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
  /// <summary>
  /// Interaktionslogik für VelrinexDesktop.xaml
  /// </summary>
  public partial class VelrinexDesktop : UserControl, IWpfParent
  {      
    private async Task CloseSelectedEntry(bool doClose)
    {
      if (doClose)
      {
        // Counts down from the last index and hands each non-DesktopMenu child to CloseElement, so
        // DesktopMenu children stay open.
        int i = elementMap.Count - 1;
        while (i >= 0)
        {
          if (!(GridDesktop.Children[i] is DesktopMenu))
          {
            await CloseElement(GridDesktop.Children[i], null, false, true, false);
          }

          i--;
        }
      }

      // The title is cleared first, so the tab metadata update below receives an empty title.
      DocumentTitle.Text = string.Empty;
      await OpenDesktopAsync(HomeDesktop, true, true);
      SetActiveContent(MainContent);
      UpdateToolbar();

      if (MainContent is Velrinex.Forms.IDesktop desktop)
      {
        await desktop.ChangeTabEntryMetaDataAsync(DocumentTitle.Text, null);
      }

      UpdateNavigationButtons();
      UpdateBreadCrumb();
    }

    /// <summary>
    /// Baut dynamisches Dokumentmenu auf...
    /// </summary>
    public async Task FillDocumentMenu()
    {
      // A new menu is built on every call, and the DoMethod handler is attached only to this
      // instance.
      _headerContextMenu = new VelrinexPopupMenu();
      string tableName = TableName;
      string header = GetDocumentMenuHeader();
      _headerContextMenu.AddHeader(tableName, header);

      cChildDatabaseObjects subtables = await Connector.GetObjectChildDatabaseObjects(tableName);
      if (subtables != null)
      {
        // Skips child objects whose name contains "info" in any casing; for example, "OrderInfo"
        // is left out.
        foreach (KeyValuePair<string, cChildDatabaseObject> entry in subtables.Where(entry => !entry.Value.Name.ToLower().Contains("info")))
        {
          if (!Connector.GetDatabaseObjectAllowShow(entry.Value.DatabaseObjectName))
            continue;

          // Falls back to the singular name when no plural caption is set.
          string text = string.IsNullOrEmpty(entry.Value.CaptionPlural) ? entry.Value.Name : entry.Value.CaptionPlural;
          // Each entry goes beneath Items[0] and is keyed by its database object name.
          _headerContextMenu.Additem(_headerContextMenu.Items[0], entry.Value.DatabaseObjectName, text, string.Empty);
        }
      }

      _headerContextMenu.Title = LanguageHelper.GetText(5200);
      _headerContextMenu.MinWidth = 250d;
      _headerContextMenu.DoMethod += new DoMethodEventHandler(Subtables_DoMethod);
      _headerContextMenu.ShowPopup(DocumentTitle, null, PlacementMode.Mouse);
      _headerContextMenu.Focus();
      _headerContextMenu.StaysOpen = false;
    }  
  }
}
