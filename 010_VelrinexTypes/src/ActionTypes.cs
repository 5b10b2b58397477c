/*
 * Lists the action-type constants as IActionTypeModel objects by reflection. For each public field
 * it reads the ActionTypeAttribute, then gives that attribute the field's name and the GUID
 * string. A single lazily created instance serves as the enumerable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Velrinex.Types
{
    public class ActionTypes : IEnumerable<IActionTypeModel>
    {
        #region Datenfelder

        [ActionType("ACT")]
        public const string Action = "29F3A344-9DE4-426A-B0F5-4CF3C7A23F1E";

        [ActionType("PRC")]
        public const string Process = "406314A3-F0B3-4738-AC2A-7B83758D7618";

        #endregion

        #region Singleton

        private ActionTypes()
        {
        }

        private static ActionTypes _instance;

        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        public static ActionTypes Instance => _instance ?? (_instance = new ActionTypes());

        #endregion

        #region IEnumerable<IActionTypeModel> Members

        public IEnumerator<IActionTypeModel> GetEnumerator()
        {
            // GetFields returns the public constants. Each one needs ActionTypeAttribute: without
            // it the cast yields null, and setting Name then throws NullReferenceException.
            return GetType().GetFields()
                .Select(c =>
                {
                    var actionType =
                        (ActionTypeAttribute)Attribute.GetCustomAttribute(c, typeof(ActionTypeAttribute));
                    // Name comes from the field name, e.g. "Process". Guid comes from the
                    // constant's value.
                    actionType.Name = c.Name;
                    actionType.Guid = c.GetValue(this).ToString();
                    return actionType;
                }).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
