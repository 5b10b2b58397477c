/*
 * Holds two price type entries, Net then Gross, built once by the static constructor from GUID
 * constants and SetResources names. There is no Item lookup here, so callers search Items
 * themselves.
 */
namespace Velrinex.Types
{
  using System.Collections.Generic;

  public abstract class cBAS_PriceTypes
    {
        public const string Net = "3f6405e6-6bf5-4524-9ee5-64a08c312a4c";
        public const string Gross = "419f58cd-21a5-422a-84fc-8f8648bd2b7f";

        private static List<cBAS_PriceType> _Items;
        static cBAS_PriceTypes()
        {
            _Items = new List<cBAS_PriceType>();
            _Items.Add(new cBAS_PriceType(Net, SetResources.Net));
            _Items.Add(new cBAS_PriceType(Gross, SetResources.Gross));
        }

        public static List<cBAS_PriceType> Items { get => _Items; }
    }
}
