/*
 * Carries the parameters used to build a dashboard variable with a value; the checkbox model's
 * constructor reads SelectedFieldName and Value from it. The Value setter converts text as it is
 * assigned. A string becomes a DateTime when FieldType is a date kind and it parses. Otherwise it
 * becomes a bool when it parses, or stays a string. FieldType must be set before Value, because
 * the date check reads it at assignment time.
 */
using DevExpress.Mvvm;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Database;
using Velrinex.Types;
using System;

namespace Velrinex.Client.Controls.Dashboard.Models.Wrappers
{
    public class VariableWithValueParametersWrapper
    {
        private object _val;
        private eFieldType _fieldType;
        private DashboardVariableModel _model;
        private string _db;
        private string _field;

        public eFieldType FieldType
        {
            get => _fieldType;
            set
            {
                _fieldType = value;
                return;
            }
        }
        public DashboardVariableModel DashboardVariableModel
        {
            get => _model;
            set
            {
                _model = value;
                return;
            }
        }
        public string SelectedDatabaseObjectName
        {
            get => _db;
            set
            {
                _db = value;
                return;
            }
        }
        public string SelectedFieldName
        {
            get => _field;
            set
            {
                _field = value;
                return;
            }
        }
        public object Value
        {
            get => _val;
            set
            {
                var val = value as string;
                // Non-string values, null included, are stored unchanged.
                if (val == null)
                {
                    _val = value;
                    return;
                }
                // With FieldType Date, a parsable date string becomes a DateTime; the same string
                // with any other field type falls through to the bool check.
                if ((FieldType == eFieldType.DateTimeOffset || FieldType == eFieldType.DateTime || FieldType == eFieldType.Date)
                    && DateTime.TryParse(val, out DateTime time))
                {
                    _val = time;
                    return;
                }
                // bool.TryParse accepts "true" or "false" in any case, so "TRUE" is stored as
                // true; "1" or "yes" fail and stay strings.
                if (bool.TryParse(value.ToString(), out bool result))
                {
                    _val = result;
                    return;
                }
                _val = value;
                return;
            }
        }
    }
}
