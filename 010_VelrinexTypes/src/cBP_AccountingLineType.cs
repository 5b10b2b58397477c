/*
 * Describes one accounting line type as a GUID, a short code and a display name, for example the
 * "M" and "FBu" entries that cBP_AccountingLineTypes creates.
 */
namespace Velrinex.Types
{
  public class cBP_AccountingLineType
    {
        string _GUID;
        public string GUID
        {
            get => _GUID;
            set
            {
                // String == compares by value, so reassigning the same GUID returns early. Null is
                // accepted and stored.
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

        public cBP_AccountingLineType(string guid, string code, string name)
        {
            GUID = guid;
      Code = code;
      Name = name;
    }
    }
}
