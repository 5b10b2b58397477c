/*
 * Plain holder that pairs an identifier string with a display name for an order-quantity
 * calculation. Nothing here checks or normalises either value, and both can be changed after
 * construction through the setters.
 */
namespace Velrinex.Types
{
    public class cBAS_OrderQuantityCalculation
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
        public cBAS_OrderQuantityCalculation(string guid, string name)
        {
            this.GUID = guid;
            this.Name = name;
        }
    }
}
