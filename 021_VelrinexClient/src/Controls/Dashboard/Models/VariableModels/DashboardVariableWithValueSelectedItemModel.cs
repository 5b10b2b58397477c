/*
 * Holds a GUID and display name pair for an item chosen in a dashboard variable, with ToString
 * exposing the name for display.
 */
namespace Velrinex.Client.Controls.Dashboard.Models.VariableModels
{
    public class DashboardVariableWithValueSelectedItemModel
    {
        private string guid;
        private string name;

        public string Guid
        {
            get
            {
                return this.guid;
            }
            set
            {
                this.guid = value;
            }
        }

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

        /// <summary>
        /// Returns the name alone, so null when Name was never set.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
