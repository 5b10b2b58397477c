/*
 * Holds a tunnel restriction's identifier, code, and German and English names, lower-casing the
 * identifier on construction.
 */
using System;
using Newtonsoft.Json;

namespace Velrinex.Types
{
    public class TunnelRestriction
    {
        private string _GUID;
        private string _Code;
        private string _NameDe;
        private string _NameEn;

        public TunnelRestriction(string guid, string code, string nameDe, string nameEn)
        {
            // ToLower uses the current culture and throws on a null guid. The GUID setter does not
            // lower-case, so later assignments keep their case.
            GUID = guid.ToLower();
            Code = code;
            NameDe = nameDe;
            NameEn = nameEn;
        }

        public string GUID { get => _GUID; set => _GUID = value; }
        public string Code { get => _Code; set => _Code = value; }
        public string NameDe { get => _NameDe; set => _NameDe = value; }
        public string NameEn { get => _NameEn; set => _NameEn = value; }
    }
}
