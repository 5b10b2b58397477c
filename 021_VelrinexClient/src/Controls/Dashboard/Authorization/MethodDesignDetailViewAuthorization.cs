/*
 * Exposes AppConfig.DESIGN_DETAILVIEW_VISIBLE as a static WPF Visibility: Visible when the flag is
 * true, and Collapsed rather than Hidden when it is false.
 */
using System.Windows;

namespace Velrinex.Client.Controls.Dashboard.Authorization {

    public class MethodDesignDetailViewAuthorization {

        public static Visibility Visible {
            get {
                if(AppConfig.DESIGN_DETAILVIEW_VISIBLE) {
                    return Visibility.Visible;
                } else {
                    return Visibility.Collapsed;
                }
            }
        }
    }
}
