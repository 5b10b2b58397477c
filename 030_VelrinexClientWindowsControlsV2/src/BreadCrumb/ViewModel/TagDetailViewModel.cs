/*
 * Extends the tag with a stored GUID string, held without change notification.
 */
namespace Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel
{
    public class TagDetailViewModel : TagViewModel
    {
        private string _storedGuid;

        public string StoredGuid { get => _storedGuid; set => _storedGuid = value; }
    }
}
