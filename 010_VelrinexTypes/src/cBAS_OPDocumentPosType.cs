/*
 * A mutable record pairing a GUID string with a name, used for document position type entries.
 */
namespace Velrinex.Types
{
    public class cBAS_OPDocumentPosType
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

        public cBAS_OPDocumentPosType(string guid, string name)
        {
            // The GUID is stored as given, with no lowercasing, so callers comparing against the
            // constants must supply the same case.
            GUID = guid;
            Name = name;
        }

    }

}
