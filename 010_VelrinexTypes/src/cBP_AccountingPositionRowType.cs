/*
 * Describes one row type of an accounting position as a GUID, a short code and a display name.
 * cBP_AccountingPositionRowTypes creates three of these with codes "1" to "3".
 */
namespace Velrinex.Types
{
  public class cBP_AccountingPositionRowType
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
        /// Fields start as null and are set in GUID, Code, Name order. Each setter's equality check
        /// lets the first assignment through unless the argument is itself null, which leaves the
        /// field null either way.
        /// </summary>
        public cBP_AccountingPositionRowType(string guid, string code, string name)
        {
            GUID = guid;
            Code = code;
            Name = name;
        }

    }
}
