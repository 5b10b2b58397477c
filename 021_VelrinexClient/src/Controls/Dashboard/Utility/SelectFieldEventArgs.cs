/*
 * Carries a cField and a Handled flag that begins false and can be set by whoever receives the
 * arguments.
 */
using Velrinex.Database;

namespace Velrinex.Client.Controls.Dashboard.Utility {
    public class SelectFieldEventArgs {
        private cField field;
        private bool handled;
        public cField Field {
            get {
                return field;
            }
            set {
                field=value;
            }
        }
        public bool Handled {
            get {
                return handled;
            }
            set {
                handled=value;
            }
        }
        /// <summary>
        /// Handled is reset for each new instance.
        /// </summary>
        public SelectFieldEventArgs(cField field) {
            this.Handled=false;
            this.Field=field;
        }
    }
}
