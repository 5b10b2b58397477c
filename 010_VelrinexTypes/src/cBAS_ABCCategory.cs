/*
 * Plain data holder for one ABC category: a GUID, a letter code and a name. All three are set
 * through the constructor and can be changed through the public properties.
 */
using Newtonsoft.Json;

namespace Velrinex.Types
{
    public class cBAS_ABCCategory
    {
        private string guid;
        private string code;
        private string name;

        public cBAS_ABCCategory(string guid, string code, string name)
        {
            GUID = guid;
            Code = code;
            Name = name;
        }

        public string GUID { get => guid; set { guid = value; } }
        public string Code { get => code; set { code = value; } }
        public string Name { get => name; set { name = value; } }
    }
}
