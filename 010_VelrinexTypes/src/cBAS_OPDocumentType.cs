/*
 * A mutable record pairing a GUID string with a name for a document type.
 */
namespace Velrinex.Types
{
    public class cBAS_OPDocumentType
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

        public cBAS_OPDocumentType(string guid, string name)
        {
            // The GUID is stored as given, with no lowercasing, and a null guid is accepted
            // without an exception.
            GUID = guid;
            Name = name;
        }

    }

}
