/*
 * Plain data holder for an account assignment key with a GUID, a code and a name. All three come
 * from the constructor and stay writable afterwards, and no value is checked.
 */
namespace Velrinex.Types
{
    public class cBAS_AccountAssignmentKey
    {
        private string guid;

        public string GUID { get => guid; set { guid = value; } }

        private string code;

        public string Code { get => code; set { code = value; } }

        private string name;

        public string Name { get => name; set { name = value; } }

        public cBAS_AccountAssignmentKey(string guid, string code, string name)
        {

            GUID = guid;
            Code = code;
            Name = name;
        }
    }
}
