/*
 * Loads the records behind the selection box's grid, initializing the table first if none exists,
 * then sets the search string and restores or picks the selected row. While the table is
 * initialized, the focus flag is temporarily set and afterwards restored. With no selected text,
 * the search is cleared and the key comes from the first grid text. With a selection, the search
 * depends on filter and focus state, and data is reloaded. A row is selected only when the filter
 * box holds text.
 */
using Velrinex.Client.Common.ServerConnector;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Kapselt einen Datansatzabhängigen Nachschlageinhalt
    /// </summary>
    public partial class VelrinexSelectionbox : UserControl
    {

        private async Task LoadRecords()
        {
            string selectedKey = null;
            // Stays true when a data table already exists or text is selected, so the reload block
            // below runs in those cases.
            bool hasSelection = true;

            VelrinexGrid gridcontrol = this.ContentGrid;
            ServerConnectorDataTable datatable = gridcontrol != null ? gridcontrol.ConnectorDataTable : null;

            if (datatable == null)
            {
                if (this.SelectedText == null)
                    hasSelection = false;

                bool savedFocus = this.isFocusWithin;
                this.isFocusWithin = true;

                // If initialization fails, the key stays null, but a non-null selected text still
                // triggers the reload below.
                if (await InitializeTable(false))
                {
                    if (!hasSelection)
                    {
                        this.ContentGrid.TableView.SearchString = string.Empty;
                        RefreshDisplay();

                        // Falls back to the displayed text when the grid has no text rows.
                        selectedKey = this.DisplayedText;
                        if (this.ContentGrid.Text.Count > 0)
                            selectedKey = GetKeyFromText(this.ContentGrid.Text[0]);

                        SetCaretToEnd(FiltertextBox);
                    }
                }

                this.isFocusWithin = savedFocus;
            }

            if (hasSelection)
            {
                if (this.ContentGrid.Text.Count > 0)
                    selectedKey = GetKeyFromText(this.ContentGrid.Text[0]);

                if (this.isFilterActive)
                    this.ContentGrid.TableView.SearchString = string.Empty;
                else
                    this.ContentGrid.TableView.SearchString = this.isFocusWithin ? string.Empty : FiltertextBox.Text.Trim();

                if (this.detailView != null)
                {
                    string caption = this.ConnectorDataTable.ObjectName;
                    int index = caption.IndexOf("<unreadable>", StringComparison.Ordinal);
                    // The caption is cut before the first occurrence of the marker; without the
                    // marker the tab caption becomes empty.
                    this.detailView.TabCaption = index >= 0 ? caption.Substring(0, index) : string.Empty;
                }

                await this.ContentGrid.LoadData(true, false);

                SetCaretToEnd(FiltertextBox);
            }

            if (FiltertextBox.Text.Trim().Length > 0)
            {
                if (this.ContentGrid.gridDataControl1.VisibleRowCount > 0)
                {
                    this.ContentGrid.ClearSelection();

                    // A null key, for example with a selection but no grid text, moves to the
                    // first row instead.
                    if (selectedKey != null)
                    {
                        this.ContentGrid.SelectRow(selectedKey);
                        this.DisplayedText = selectedKey;
                    }
                    else
                    {
                        this.ContentGrid.MoveFirstRow();
                    }
                }
            }
            else
            {
                // An empty filter box leaves no row selected.
                this.ContentGrid.ClearSelection();
            }
        }
    }
}
