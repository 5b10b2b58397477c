/*
 * Contract that exposes the selected database name as a settable string property.
 */
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Interfaces;

namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Interfaces
{
    public interface ISelectedTreeViewItem
    {
        string SelectedDatabaseName { get; set; }
    }
}
