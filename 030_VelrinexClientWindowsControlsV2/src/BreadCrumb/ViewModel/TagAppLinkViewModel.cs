/*
 * Adds a database object name to the detail tag as a plain field-backed property without change
 * notification.
 */
namespace Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel
{
    public class TagAppLinkViewModel : TagDetailViewModel
    {
        private string databaseObjectName;       

        public string DatabaseObjectName { get => databaseObjectName; set => databaseObjectName = value; }       

    }
}
