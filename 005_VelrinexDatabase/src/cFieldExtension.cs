namespace Velrinex.Database
{
    /// <summary>
    /// The names of a field that a report's additional fields are listed under (cField.MExt).
    /// </summary>
    public class cFieldExtension
    {
        private readonly cField owner;

        public cFieldExtension(cField field)
        {
            owner = field;
        }

        /// <summary>
        /// The name of the source column the field stands for: its own name.
        /// </summary>
        public string FSource => owner.Name;
    }
}
