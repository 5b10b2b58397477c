/*
 * Returns Visible when AppConfig.MAKE_DETAILVIEW_ACCEPTED_VISIBLE is true and Collapsed when it is
 * false, so a true flag shows whatever reads this property.
 */
using System.Windows;

namespace Velrinex.Client.Controls.Dashboard.Authorization {
    public class MethodEditHideIcons {
        public static Visibility Visible {
            get {
                if(AppConfig.MAKE_DETAILVIEW_ACCEPTED_VISIBLE) {
                    return Visibility.Visible;
                } else {
                    return Visibility.Collapsed;
                }
            }
        }
    }
}
