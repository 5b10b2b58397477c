/*
 * A mutable record pairing a GUID string with a name, used for the cost center usage entries.
 */
namespace Velrinex.Types
{

    public class cBAS_CostCenterUsage
    {

        private string VirtualGUID;
        private string VirtualName;

        public string GUID
        {
            get
            {
                return VirtualGUID;
            }
            set
            {
                VirtualGUID = value;
            }
        }

        public string Name
        {
            get
            {
                return VirtualName;
            }
            set
            {
                VirtualName = value;
            }
        }

        public cBAS_CostCenterUsage(string guid, string name)
        {
            // Only the constructor lowercases: a null guid throws here, while a GUID set later
            // through the property keeps its case.
            GUID = guid.ToLower();
            Name = name;
        }

    }

}
