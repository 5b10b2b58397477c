/*
 * Describes one account definition group as a GUID, a short code and a display name.
 * cBP_AccountDefinitionGroups creates five of these with codes "1" to "5".
 */
namespace Velrinex.Types
{
  public class cBP_AccountDefinitionGroup
    {
        string _GUID;
        public string GUID
        {
            get => _GUID;
            set
            {
                if (_GUID == value)
                {
                    return;
                }

                _GUID = value;
            }
        }
        string _Code;
        public string Code
        {
            get => _Code;
            set
            {
                if (_Code == value)
                {
                    return;
                }

                _Code = value;
            }
        }
        string _Name;
        public string Name
        {
            get => _Name;
            set
            {
                if (_Name == value)
                {
                    return;
                }

                _Name = value;
            }
        }

        /// <summary>
        /// Sets each value through its property. The early-return check in every setter accepts
        /// null, so null arguments are stored unchanged.
        /// </summary>
        public cBP_AccountDefinitionGroup(string guid, string code, string name)
        {
            GUID = guid;
            Code = code;
            Name = name;
        }
    }
}
