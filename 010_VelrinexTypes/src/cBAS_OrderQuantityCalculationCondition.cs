/*
 * Plain holder that pairs an identifier string with a display name for one condition.
 * cBAS_OrderQuantityCalculationConditions builds these and finds them by comparing GUID, so
 * changing GUID later changes what its lookups match.
 */
namespace Velrinex.Types
{
    public class cBAS_OrderQuantityCalculationCondition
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
        public cBAS_OrderQuantityCalculationCondition(string guid, string name)
        {
            this.GUID = guid;
            this.Name = name;
        }
    }
}
