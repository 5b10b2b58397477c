/*
 * Decides which layout groups of the detail view are shown, enabled and highlighted, based on the
 * child object data attached to the connector table. It first makes sure that table holds child
 * objects, fetching them from the server by object name when none are present, then walks each
 * layout group once. Required fields in groups and group boxes are highlighted unless they sit
 * under a tab container. Group boxes, and each tab of a tab container, are shown only when they
 * hold something to display. Two local helpers look up child entries in the shared child
 * collection and enable nested tab controls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
{
  private async Task UpdateLayoutGroupsAsync()
  {
    // Read once before any await, so every group is judged by the busy state at the start of the
    // update. While busy, grids and detail controls count as having content even without child
    // entries.
    bool isBusy = IsBusy;
    IEnumerable<LayoutGroup> layoutGroups = GetLayoutGroups();
    // Without a connector table, or while child loading is suppressed, no group is touched, so
    // visibility and highlighting stay as they were.
    if (ConnectorDataTable == null || SuppressChildObjectLoading)
    {
      return;
    }

    cChildDatabaseObjects childObjects = ConnectorDataTable.ChildDatabaseObjects;
    // A null or empty collection triggers a server fetch.
    if (childObjects == null || childObjects.Count == 0)
    {
      // The fetched collection is stored back on the table so later updates reuse it. The local is
      // refreshed because HasChildEntries reads it through capture.
      ConnectorDataTable.ChildDatabaseObjects = await Connector.GetObjectChildDatabaseObjects(ConnectorDataTable.ObjectName);
      childObjects = ConnectorDataTable.ChildDatabaseObjects;
    }

    foreach (LayoutGroup layoutGroup in layoutGroups)
    {
      LayoutGroupView view = layoutGroup.View;
      if (view == LayoutGroupView.Group || view == LayoutGroupView.GroupBox)
      {
        foreach (UIElement child in layoutGroup.Children)
        {
          if (child is VelrinexControlField controlField && controlField.IsRequired)
          {
            bool highlight = true;
            // A required field is not highlighted when its group sits directly under tabs or one
            // level lower. For example, Tabs > Group > field and Tabs > Group > Group > field are
            // skipped, while a top-level GroupBox > field is highlighted.
            if (layoutGroup.Parent is LayoutGroup)
            {
              LayoutGroup parentGroup = layoutGroup.Parent as LayoutGroup;
              if (parentGroup.View == LayoutGroupView.Tabs)
              {
                highlight = false;
              }
              else if (parentGroup.Parent is LayoutGroup grandParentGroup && grandParentGroup.View == LayoutGroupView.Tabs)
              {
                highlight = false;
              }
            }

            if (highlight)
            {
              HighlightRequiredField(controlField);
            }
          }
        }
      }

      switch (layoutGroup.View)
      {
        // The box is shown when a child passing IsEditableElement has data: a grid, property grid
        // or detail control whose child object has entries (or any of them while busy), or any
        // other element that is visible or is a control field. The loop stops at the first match;
        // a box with no match is collapsed but keeps its enabled state.
        case LayoutGroupView.GroupBox:
        {
          bool hasContent = false;
          foreach (UIElement element in layoutGroup.Children.Cast<UIElement>().Where(IsEditableElement))
          {
            if (element is VelrinexGrid grid)
            {
              if (HasChildEntries(grid.ChildObjectDefinition.Name) || isBusy)
              {
                layoutGroup.IsEnabled = true;
                grid.IsEnabled = true;
                EnableTabControls(layoutGroup);
                hasContent = true;
                break;
              }
            }
            else if (element is VelrinexPropertyGrid propertyGrid)
            {
              if (HasChildEntries(propertyGrid.ChildObjectDefinition.Name) || isBusy)
              {
                layoutGroup.IsEnabled = true;
                propertyGrid.IsEnabled = true;
                EnableTabControls(layoutGroup);
                hasContent = true;
                break;
              }
            }
            else if (element is IDetailViewDetailControl detailControl)
            {
              if (HasChildEntries(detailControl.ChildObjectDefinition.Name) || isBusy)
              {
                layoutGroup.IsEnabled = true;
                EnableTabControls(layoutGroup);
                hasContent = true;
                break;
              }
            }
            else if (element.Visibility == Visibility.Visible || element is VelrinexControlField)
            {
              hasContent = true;
              break;
            }
          }

          if (hasContent)
          {
            layoutGroup.Visibility = Visibility.Visible;
            layoutGroup.IsEnabled = true;
          }
          else
          {
            layoutGroup.Visibility = Visibility.Collapsed;
          }

          break;
        }
        // Each LayoutGroup child is one tab, judged like a group box but filtered through
        // IsFocusableElement. Here a control field counts only when visible, and a property grid
        // counts only when its child object has entries, busy or not. The container collapses when
        // none of its tabs has content.
        case LayoutGroupView.Tabs:
        {
          bool anyTabVisible = false;
          foreach (UIElement tab in layoutGroup.Children)
          {
            // Children of the container that are not groups are left untouched.
            if (tab is LayoutGroup tabGroup)
            {
              bool hasContent = false;
              foreach (UIElement element in tabGroup.Children.Cast<UIElement>().Where(IsFocusableElement))
              {
                if (element is VelrinexGrid grid)
                {
                  if (HasChildEntries(grid.ChildObjectDefinition.Name) || isBusy)
                  {
                    tabGroup.IsEnabled = true;
                    grid.IsEnabled = true;
                    EnableTabControls(tabGroup);
                    hasContent = true;
                    break;
                  }
                }
                else if (element is VelrinexPropertyGrid propertyGrid)
                {
                  if (HasChildEntries(propertyGrid.ChildObjectDefinition.Name))
                  {
                    tabGroup.IsEnabled = true;
                    propertyGrid.IsEnabled = true;
                    EnableTabControls(tabGroup);
                    hasContent = true;
                    break;
                  }
                }
                else if (element is IDetailViewDetailControl detailControl)
                {
                  if (HasChildEntries(detailControl.ChildObjectDefinition.Name) || isBusy)
                  {
                    tabGroup.IsEnabled = true;
                    EnableTabControls(tabGroup);
                    hasContent = true;
                    break;
                  }
                }
                else if (element.Visibility == Visibility.Visible)
                {
                  hasContent = true;
                  break;
                }
              }

              tabGroup.Visibility = hasContent ? Visibility.Visible : Visibility.Collapsed;
              if (hasContent)
              {
                anyTabVisible = true;
              }
            }
          }

          layoutGroup.Visibility = anyTabVisible ? Visibility.Visible : Visibility.Collapsed;
          break;
        }
      }
    }

    // False when the collection has no child object by that name; otherwise that child's
    // HasEntries flag.
    bool HasChildEntries(string name)
    {
      return childObjects.GetChildObject(name) != null && childObjects.GetChildObject(name).HasEntries;
    }

    // Only DXTabControl instances that are direct children of the group are enabled; deeper ones
    // are not reached.
    static void EnableTabControls(LayoutGroup group)
    {
      foreach (DXTabControl tabControl in group.Children.OfType<DXTabControl>())
      {
        tabControl.IsEnabled = true;
      }
    }
  }
}
