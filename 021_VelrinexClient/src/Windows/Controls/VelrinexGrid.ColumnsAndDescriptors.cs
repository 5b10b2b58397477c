/*
 * Defines nested helper types for the grid: a column list looked up by name, a descriptor pairing
 * an object name with member names, a GUID and name item, and a settings list indexed by a list
 * box's selection. It also replaces a column's cell style setters for one property, and refreshes
 * a secondary data table before raising the after-refresh callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexGrid : IDesktopUserControlWithSettings
{
    #region Enums > ...

    public partial class VelrinexGridColumn
    {
        #region Functions > class methods

        /// <summary>
        /// Removes every setter already targeting the property before adding the new one, so the
        /// cell style keeps one setter per property.
        /// </summary>
        private void ApplyValueToSetters(DependencyProperty property, object value)
        {
            // ToList materialises the matches first, because removing setters while enumerating
            // the live collection would throw.
            var existingSetters = GridColumn.CellStyle.Setters.Cast<Setter>().Where(s => s.Property == property).ToList();

            foreach (var setter in existingSetters)
            {
                GridColumn.CellStyle.Setters.Remove(setter);
            }

            GridColumn.CellStyle.Setters.Add(new Setter
            {
                Property = property,
                Value = value
            });
        }

        #endregion
    }

    public class VelrinexGridColumns : List<VelrinexGridColumn>
    {
        public VelrinexGridColumn? Item(string name)
        {
            // Returns null when no column matches; string.Equals compares ordinally and
            // case-sensitively, and the first match wins when names repeat.
            return this.Find(column => column.Name.Equals(name));
        }

        /// <summary>
        /// Disposes each column, then clears the list so no disposed column stays reachable through
        /// it.
        /// </summary>
        public void Dispose()
        {
            foreach (var column in this)
            {
                column.Dispose();
            }
            Clear();
        }
    }

    #endregion

    #region Definitions > definition of some blocks

    [Serializable]
    private class ObjectDescriptor
    {

        #region Constructors > constructor & destructors

        public ObjectDescriptor(string objectName, List<string> memberNames)
        {
            this.objectName = string.Empty;
            this.objectName = objectName;
            this.memberNames = memberNames;
        }
        #endregion
        #region Variables > all used variables

        #region Variables > external variables

        private readonly List<string> memberNames;
        #endregion

        #region Variables > module variables

        private readonly string objectName;
        #endregion
        #region

        public string ObjectName
        {
            get
            {
                return this.objectName;
            }
        }
        #endregion
        #region

        /// <summary>
        /// Returns the same list instance given to the constructor, so changes made by callers show
        /// through the descriptor.
        /// </summary>
        public List<string> GetMemberNames()
        {
            return this.memberNames;
        }
        #endregion

        #endregion
    }

    private class GridItem
    {
        #region Variables > all used variables

        #region Variables > module variables

        private string? guid;
        #endregion
        #region Variables > module variables

        private string? name;
        #endregion

        #endregion

        #region Properties > public properties

        public string? GUID
        {
            get
            {
                return this.guid;
            }
            set
            {
                this.guid = value;
            }
        }

        public string? Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        #endregion
    }

    private class CustomizationSettings : List<GridItem>
    {
        public GridItem GetSelectedItem(ListBox listBox)
        {
            // SelectedIndex is -1 when nothing is selected, which makes the indexer throw; items
            // in this list must sit at the same positions as the list box entries.
            return this[listBox.SelectedIndex];
        }
    }

    #endregion

    #region Functions > update methods

    private async Task AfterRefreshGridHandler()
    {
        // The secondary table is awaited first so the handler sees its refreshed data.
        await secondaryDataTable.RefreshAsync();

        // Copying the delegate to a local keeps an unsubscribe between the null check and the call
        // from causing a null invocation.
        var handler = afterRefreshHandler;

        if (handler is not null)
        {
            handler(this, new GridAfterRefreshEventArgs(false));
        }
    }

    #endregion

}
