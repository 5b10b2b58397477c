/*
 * Exposes AppConfig.EXPORT_TO_EXCEL_VISIBLE in two forms: a static Visibility that is Collapsed
 * when the flag is false, and a plain bool.
 */
using System.Windows;

namespace Velrinex.Client.Controls.Dashboard.Authorization {

    public class MethodExportToExcelAuthorization {

        public static Visibility Visible {
            get {
                if(AppConfig.EXPORT_TO_EXCEL_VISIBLE) {
                    return Visibility.Visible;
                } else {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// This one is an instance property, unlike Visible, so it is read through an object of
        /// this class.
        /// </summary>
        public bool IsVisible {
            get {
                return AppConfig.EXPORT_TO_EXCEL_VISIBLE;
            }
        }
    }
}
