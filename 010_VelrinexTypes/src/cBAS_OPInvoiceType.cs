/*
 * Plain holder that pairs an identifier string with a display name for one invoice kind. Both
 * values can be set after construction, and the constructor assigns them through the properties
 * without checks, so null is accepted.
 */
namespace Velrinex.Types
{
    public class cBAS_OPInvoiceType
    {
        private string FGUID;
        private string Fname;
        public string GUID
        {
            get
            {
                return this.FGUID;
            }
            set
            {
                this.FGUID = value;
            }
        }
        public string Name
        {
            get
            {
                return this.Fname;
            }
            set
            {
                this.Fname = value;
            }
        }
        public cBAS_OPInvoiceType(string guid, string name)
        {
            this.GUID = guid;
            this.Name = name;
        }
    }
}
