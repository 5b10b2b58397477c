/*
 * Converts AppConfig.DESIGN_LIST_VISIBLE into a static Visibility: Visible for true, and Collapsed
 * for false, so the element gives up its layout space.
 */
using System.Windows;

namespace Velrinex.Client.Controls.Dashboard.Authorization {

    public class MethodDesignListAuthorization {

        public static Visibility Visible {
            get {
                if(AppConfig.DESIGN_LIST_VISIBLE) {
                    return Visibility.Visible;
                } else {
                    return Visibility.Collapsed;
                }
            }
        }
    }
}
