/*
 * Turns AppConfig.NEW_VARIABLE_VISIBLE into a static Visibility: Visible when it is true, and
 * Collapsed, which takes no layout space, when it is false.
 */
using System.Windows;

namespace Velrinex.Client.Controls.Dashboard.Authorization {

    public class AddNewVariableAuthorization {

        public static Visibility Visible {
            get {
                if(AppConfig.NEW_VARIABLE_VISIBLE) {
                    return Visibility.Visible;
                } else {
                    return Visibility.Collapsed;
                }
            }
        }
    }
}
