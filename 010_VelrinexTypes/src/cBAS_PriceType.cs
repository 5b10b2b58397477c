/*
 * Carries a GUID and display name for one price type. cBAS_PriceTypes builds its Net and Gross
 * entries with this constructor, passing a constant and a SetResources name.
 */
namespace Velrinex.Types
{
  public class cBAS_PriceType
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

    public cBAS_PriceType(string guid, string name)
    {
            GUID = guid;
            Name = name;
        }
  }
}
