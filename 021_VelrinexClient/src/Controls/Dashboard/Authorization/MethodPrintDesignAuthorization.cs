/*
 * Exposes AppConfig.PRINT_DESIGN_VISIBLE two ways, both static: as a WPF Visibility that is
 * Collapsed when the flag is false, and as the raw bool.
 */
using System.Windows;

namespace Velrinex.Client.Controls.Dashboard.Authorization {

    public class MethodPrintDesignAuthorization {

        public static Visibility Visible {
            get {
                if(AppConfig.PRINT_DESIGN_VISIBLE) {
                    return Visibility.Visible;
                } else {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Reads the flag directly rather than going through Visible, so both properties always
        /// agree.
        /// </summary>
        public static bool IsVisible {
            get {
                return AppConfig.PRINT_DESIGN_VISIBLE;
            }
        }
    }
}
