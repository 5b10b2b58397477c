/*
 * Pairs a task priority's GUID with its display name as two settable string properties; the
 * constructor stores both arguments as given, null included, overwriting the empty-string
 * defaults.
 */
namespace Velrinex.Types
{
    public class cORG_TaskPriority
    {
        public cORG_TaskPriority(string guid, string name)
        {
            GUID = guid;
            Name = name;
        }
        private string _GUID = "";
        public string GUID {
            get { return _GUID; }
            set { _GUID = value; }
        }
        private string _Name = "";
        public string Name {
            get { return _Name; }
            set { _Name = value; }
        }
    }
}
