using System.Threading.Tasks;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The list a field's value is looked up in with F3 (VelrinexControlField): the object whose
    /// records are offered and the filter that narrows them.
    /// </summary>
    public class FieldLookupDefinition
    {
        /// <summary>
        /// The object whose records the lookup lists.
        /// </summary>
        public string ObjectName { get; set; }

        /// <summary>
        /// The filter the list opens with; null lists every record.
        /// </summary>
        public cFilter Filter { get; set; }

        /// <summary>
        /// Called before the lookup opens. The definition keeps no data read from the server,
        /// so there is nothing to read again.
        /// </summary>
        public void Refresh()
        {
        }
    }

    /// <summary>
    /// Opens the lookups of a detail view's fields: the desktop's selection list of the lookup's
    /// object, with the field control that asked as the list's SelectRowTag.
    /// </summary>
    public class DetailViewLookupHandler
    {
        private readonly VelrinexDetailViewEx detailView;

        public DetailViewLookupHandler(VelrinexDetailViewEx detailView)
        {
            this.detailView = detailView;
        }

        /// <summary>
        /// Shows the list of definition's object for the field fieldName, narrowed to filter (or
        /// the definition's own filter when none is given) and to filterText. Nothing opens
        /// without a desktop or an object name.
        /// </summary>
        public async Task ShowLookup(FieldLookupDefinition definition, string fieldName, cFilter filter, string filterText, bool multiSelect)
        {
            var desktop = detailView?.Desktop;
            if (desktop == null || string.IsNullOrEmpty(definition?.ObjectName))
                return;

            await desktop.ShowSelectionAsync(detailView.ActiveControl ?? fieldName, definition.ObjectName, filter ?? definition.Filter, filterText, multiSelect);
        }
    }
}
