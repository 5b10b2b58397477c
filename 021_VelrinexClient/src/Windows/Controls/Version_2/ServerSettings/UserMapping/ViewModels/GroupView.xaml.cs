/*
 * Holds a group's name and id as two plain settable properties, with no change notification.
 */
namespace Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping.ViewModels
{
    public class GroupViewModel
    {
        private string _name;
        public string Name { get => _name; set => _name = value; }
        private string _id;
        public string Id { get => _id; set => _id = value; }
    }
}
