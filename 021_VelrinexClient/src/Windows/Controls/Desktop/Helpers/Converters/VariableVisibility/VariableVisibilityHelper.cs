/*
 * Bindable flag for whether any variable exists; the setter raises a change notification only when
 * the value really changes, so repeated equal assignments cause no binding updates.
 */
using Velrinex.Client.Windows.Controls.Helpers;

namespace Velrinex.Client.Windows.Controls.Desktop.Helpers.Converters.VariableVisibility
{
    public class VariableVisibilityHelper : PropertyChangedBase
    {
        private bool isAnyVariable;

        public bool IsAnyVariable
        {
            get { return isAnyVariable; }
            set
            {
                if (isAnyVariable == value)
                    return;

                isAnyVariable = value;
                OnPropertyChanged();
            }
        }
    }
}
