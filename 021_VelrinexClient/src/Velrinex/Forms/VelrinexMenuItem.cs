/*
 * A WPF MenuItem that also records the VelrinexMenuGroup it belongs to, which the context menu
 * reads when grouping on Group.Name.
 */
using System.Windows.Controls;

namespace Velrinex.Forms
{
    public class VelrinexMenuItem : MenuItem
    {
        private VelrinexMenuGroup group;
        public VelrinexMenuGroup Group
        {
            get
            {
                return this.group;
            }
            set
            {
                this.group = value;
            }
        }

        /// <summary>
        /// Write-only. Setting it replaces Style with the resource found under that name, and a
        /// resource that is not a Style throws InvalidCastException.
        /// </summary>
        public string StyleName
        {
            set
            {
                this.Style = (System.Windows.Style)VelrinexMandantFactory.GetMainContentFactory()
                                                      .FindResourceByID(value);
            }
        }
    }
}
