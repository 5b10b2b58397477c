/*
 * Plain data holder for a menu group. Name is the key that VelrinexContextMenu.Show groups items
 * by, and Header stores the text given to AddGroup.
 */
namespace Velrinex.Forms
{
    public class VelrinexMenuGroup
    {
        private string header;
        public string Header
        {
            get
            {
                return this.header;
            }
            set
            {
                this.header = value;
            }
        }

        private string name;
        public string Name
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
    }
}
