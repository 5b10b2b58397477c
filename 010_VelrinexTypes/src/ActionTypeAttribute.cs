/*
 * Attribute put on constants to give each one a short code. The constructor sets only Code; Name
 * and Guid are filled in later, as ActionTypes does when it enumerates its fields.
 */
using System;

namespace Velrinex.Types
{
    public class ActionTypeAttribute : Attribute, IActionTypeModel
    {
        #region Konstruktor

        /// <summary>
        /// Attribute syntax supplies the code, e.g. [ActionType("ACT")] gives Code "ACT".
        /// </summary>
        public ActionTypeAttribute(string code)
        {
            Code = code;
        }

        #endregion

        #region Properties

        private string _name;

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
            }
        }

        private string _code;

        public string Code
        {
            get => _code;
            set
            {
                _code = value;
            }
        }

        private string _guid;

        public string Guid
        {
            get => _guid;
            set
            {
                _guid = value;
            }
        }

        #endregion
    }
}
