/*
 * Plain holder pairing a final cFilter with the variables it uses. Both properties store and
 * return the given references unchanged and raise no change notification.
 */
using DevExpress.Mvvm;
using Velrinex.Database;
using System.Collections.Generic;

namespace Velrinex.Client.Controls.Dashboard.Models.Wrappers
{
    public class FinalFilterWithVariablesModel
    {
        private cFilter _filter;
        private IEnumerable<UsedVariableModel> _variables;

        public cFilter Filter
        {
            get => _filter;
            set
            {
                _filter = value;
                return;
            }
        }

        public IEnumerable<UsedVariableModel> UsedVariables
        {
            get => _variables;
            set => _variables = value;
        }
    }
}
