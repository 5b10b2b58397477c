/*
 * Holds named query parameter values and a list that finds them by name. Value maps DBNull to
 * null, and the typed getters convert the stored object on each read, so a wrong-typed value only
 * fails when that getter is called.
 */
using System;
using System.Collections.Generic;

namespace Velrinex.Types
{
    public class DynamicQueryParameter
    {
        private string pName;
        private object pValue;

        public string Name
        {
            get { return pName; }
            set { pName = value; }
        }

        public object Value
        {
            get
            {
                // Only this getter maps DBNull; the typed getters below read pValue directly.
                return (pValue == DBNull.Value) ? null : pValue;
            }
            set { pValue = value; }
        }

        public string ValueString
        {
            get { return pValue != null ? pValue.ToString() : string.Empty; }
        }

        public bool ValueBool
        {
            get { return Convert.ToBoolean(pValue); }
        }

        public int ValueInt
        {
            get { return Convert.ToInt32(pValue); }
        }

        public double ValueDouble
        {
            get { return Math.Round(Convert.ToDouble(pValue), 9); }
        }

        public DateTime ValueDateTime
        {
            get { return Convert.ToDateTime(pValue); }
        }

        public short ValueShort
        {
            // Converts through double and then casts, dropping any fraction toward zero: 3.9 gives
            // 3 and -3.9 gives -3.
            get { return (short)Convert.ToDouble(pValue); }
        }
    }

    public class DynamicQueryParameters : List<DynamicQueryParameter>
    {
        public DynamicQueryParameter Item(string Name)
        {
            // List.Find returns the first entry whose name matches exactly and case-sensitively,
            // or null when none does.
            return Find(delegate (DynamicQueryParameter Parameter)
            {
                return (Parameter.Name == Name);
            });
        }

        public bool Exists(string Name)
        {
            return Exists(delegate (DynamicQueryParameter UserRole)
            {
                return (UserRole.Name == Name);
            });
        }
    }
}
