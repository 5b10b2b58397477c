/*
 * Works out three things for the grid: which hierarchy layouts it can offer, which label and value
 * captions describe its detail, and which source column a named map column points to. The caption
 * lookup first checks the connector table's object name and object type against fixed lookup
 * strings. If that leaves a caption empty, it falls back to the table's single visible child
 * object. The map-column lookup reads a column's type and source name from the class indexer, and
 * for parent columns it asks the owning grid to resolve the name.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core.Native;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Logique d'interaction pour VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IReportUIGrid
    {
        /// <summary>
        /// The list keeps a fixed order: Flat always comes first, then TreeView and MasterDetail
        /// only when their async checks pass. For example, if a tree is allowed but master-detail
        /// is not, the result is [Flat, TreeView].
        /// </summary>
        public async Task<GridHierarchyType[]> GetHierarchyTypesAsync()
        {
            List<GridHierarchyType> hierarchyTypes = new List<GridHierarchyType>();

            hierarchyTypes.Add(GridHierarchyType.Flat);

            // Returning here skips both async checks, so a flat-only grid never queries tree or
            // master-detail support.
            if (IsFlatOnly)
                return hierarchyTypes.ToArray();

            if (await CanShowAsTreeViewAsync())
                hierarchyTypes.Add(GridHierarchyType.TreeView);

            if (await CanShowAsMasterDetailAsync())
                hierarchyTypes.Add(GridHierarchyType.MasterDetail);

            return hierarchyTypes.ToArray();
        }

        public async Task<Tuple<string, string>> GetDetailNamesAsync()
        {
            string labelText = string.Empty;
            string valueText = string.Empty;

            // Without a data table both parts come back empty, and the defaults at the end are not
            // applied.
            if (ConnectorDataTable == null)
                return new Tuple<string, string>(labelText, valueText);

            string objectType = ConnectorDataTable.Connector.GetObjectType(ConnectorDataTable.ObjectName);

            // Either the object name itself or its resolved object type may match, compared
            // case-insensitively.
            if (
                string.Equals(ConnectorDataTable.ObjectName, NameLookup.GetString(54548), StringComparison.OrdinalIgnoreCase) ||
                string.Equals(objectType, NameLookup.GetString(54548), StringComparison.OrdinalIgnoreCase)
                )
            {
                labelText = NameLookup.GetString(17076);
                valueText = NameLookup.GetString(188000);
            }
            else if (
                string.Equals(objectType, NameLookup.GetString(54608), StringComparison.OrdinalIgnoreCase)
                )
            {
                labelText = NameLookup.GetString(17076);
                valueText = NameLookup.GetString(109304);
            }

            // The child-object fallback runs only while at least one caption is still empty after
            // the special cases.
            if (string.IsNullOrEmpty(valueText) || string.IsNullOrEmpty(labelText))
            {
                cChildDatabaseObjects childObjects = await Connector.GetObjectChildDatabaseObjects(ConnectorDataTable.ObjectName);

                // SingleOrDefault yields null when no child is visible and throws when more than
                // one is.
                cChildDatabaseObject childObject = childObjects
                    .Where(IsChildObjectVisible)
                    .Select(x => x.Value)
                    .SingleOrDefault();

                // With no visible child the current parts are returned as they are, skipping the
                // defaults below.
                if (childObject == null)
                    return new Tuple<string, string>(labelText, valueText);

                // Index 0 holds the value column and index 1 the label column.
                string[] names = new[]
                {
                    childObject.ValueColumn,
                    childObject.LabelColumn
                };

                // When UsesChildObjectNames is false the child names are discarded and the
                // defaults below fill any empty part.
                if (UsesChildObjectNames)
                {
                    valueText = names[0];
                    labelText = names[1];

                    return new Tuple<string, string>(labelText, valueText);
                }
            }

            // An empty value falls back to the grid's ObjectCaption, and an empty label falls back
            // to the same lookup string used by the special cases.
            if (string.Equals(valueText, string.Empty, StringComparison.OrdinalIgnoreCase))
                valueText = ObjectCaption;

            if (string.Equals(labelText, string.Empty, StringComparison.OrdinalIgnoreCase))
                labelText = NameLookup.GetString(17076);

            return new Tuple<string, string>(labelText, valueText);
        }

        /// <summary>
        /// Returns null when the indexer finds no entry for the name, otherwise a (name, source
        /// column) tuple.
        /// </summary>
        public async Task<object> GetMapColumnsAsMapDbObjectAsync(string name, DashboardVariableModel variableTmp, IEnumerable<DashboardVariableModel> dashboardVariableModels)
        {
            cChildDatabaseObjects foundItem = this[
                name
            ];

            if (foundItem == null)
                return null;

            // Element 0 is the column type and element 1 its stored source name.
            string[] tabDet = new[]
            {
                foundItem[eDbCol.MA.PARM_COL_TYPE],
                foundItem[eDbCol.MA.PARM_COL_SRC_NAME]
            };

            string result = string.Empty;

            if (
                tabDet[0] == eDbCol.MA.VAL_COL_TYPE_CHILD ||
                tabDet[0] == "POPUPPOPUP0"
                )
            {
                // Child-type columns use their stored source name directly.
                result = tabDet[1];
            }
            else if (
                tabDet[0] == eDbCol.MA.VAL_COL_TYPE_PARENT
                )
            {
                // For a parent column the owning form is expected to be a VelrinexGrid; any other
                // owner type throws InvalidCastException here.
                VelrinexGrid receiver = (VelrinexGrid)variableTmp[eDbCol.UI.PARM_OWNER_FORM];

                // Parent columns are translated through the owning grid's map-column table.
                result = receiver.Grid.GetColumnSourceNameFromMapColumns(tabDet[1]);
            }

            // If the column type matches neither branch, the second element stays empty.
            return new Tuple<string, string>(
                name,
                result
            );
        }
    }
}
