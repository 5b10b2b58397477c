/*
 * Turns AppConfig.SELECT_DESIGN_VISIBLE into a static bool and a static Visibility, with the
 * Visibility derived from the bool.
 */
using System.Windows;

namespace Velrinex.Client.Controls.Dashboard.Authorization {

    public class MethodSelectDesignAuthorization {

        public static Visibility Visible {
            get {
                // Going through IsVisible means the config flag is read in one place, and Visible
                // follows it.
                if(IsVisible) {
                    return Visibility.Visible;
                } else {
                    return Visibility.Collapsed;
                }
            }
        }

        public static bool IsVisible {
            get {
                return AppConfig.SELECT_DESIGN_VISIBLE;
            }
        }
    }
}
