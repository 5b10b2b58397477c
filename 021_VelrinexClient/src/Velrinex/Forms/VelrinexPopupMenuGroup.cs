/*
 * Holds a popup menu group's name, internal name and header as plain settable properties, with no
 * checks.
 */
namespace Velrinex.Forms
{
    public class VelrinexPopupMenuGroup
    {
        string name;
        string internalName;
        string header;

        public string Name { get => name; set => name = value; }
        public string InternalName { get => internalName; set => internalName = value; }
        public string Header { get => header; set => header = value; }
    }
}
