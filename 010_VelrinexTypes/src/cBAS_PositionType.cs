/*
 * Pairs a GUID string with a display name, set by the constructor and changeable later through the
 * properties.
 */
namespace Velrinex.Types
{
  public class cBAS_PositionType
    {
        string _GUID;
        public string GUID
        {
            get => _GUID;
            set
            {
                // String == compares by value, so assigning an equal value, or null to a null
                // field, returns early and leaves the field as it is.
                if (_GUID == value)
                {
                    return;
                }

                _GUID = value;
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

        public cBAS_PositionType(string guid, string name)
        {
            GUID = guid;
            Name = name;
        }
    }
}
