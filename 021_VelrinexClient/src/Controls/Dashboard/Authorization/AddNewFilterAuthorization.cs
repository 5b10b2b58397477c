/*
 * Exposes AppConfig.NEW_FILTER_VISIBLE as a static WPF Visibility: Visible when the flag is set,
 * and Collapsed otherwise so the element takes no layout space.
 */
using System.Windows;

namespace Velrinex.Client.Controls.Dashboard.Authorization {

    public class AddNewFilterAuthorization {

        public static Visibility Visible {
            get {
                if(AppConfig.NEW_FILTER_VISIBLE) {
                    return Visibility.Visible;
                } else {
                    return Visibility.Collapsed;
                }
            }
        }
    }
}
