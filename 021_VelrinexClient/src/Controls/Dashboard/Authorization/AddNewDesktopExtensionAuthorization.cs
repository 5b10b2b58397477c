/*
 * Maps two AppConfig flags to a WPF Visibility: Visible only when both are true, and Collapsed
 * when either one is false.
 */
using System.Windows;

namespace Velrinex.Client.Controls.Dashboard.Authorization {

    public class AddNewDesktopExtensionAuthorization {

        public static Visibility Visible {
            get {
                if(AppConfig.DESKTOP_EXTENSION_VISIBLE && AppConfig.NEW_DESKTOP_EXTENSION_VISIBLE) {
                    return Visibility.Visible;
                } else {
                    return Visibility.Collapsed;
                }
            }
        }
    }
}
