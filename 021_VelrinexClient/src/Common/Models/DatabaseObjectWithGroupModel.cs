/*
 * Adds a group name and a group caption to the database object model; the group caption falls back
 * to Caption.
 */
namespace Velrinex.Client.Common.Models
{
    public class DatabaseObjectWithGroupModel : DatabaseObjectModel
    {
        string groupName;
        string groupCaption;
        public string GroupName { get { return this.groupName; } set { this.groupName = value; } }
        public string GroupCaption
        {
            get
            {
                // Only null falls back; an empty string is returned unchanged.
                return this.groupCaption ?? this.Caption;
            }
            set  { this.groupCaption = value; }
        }
    }
}
