using DevExpress.Xpf.Core.ConditionalFormatting;

namespace Velrinex.Client.Windows.Helpers {
    public class IconSetFormatEx:IconSetFormat {
        /// <summary>
        /// 'new' hides the base Name, so access through an IconSetFormat reference skips this
        /// value.
        /// </summary>
        public new string Name { get => _name;
            set { _name = value; } }
        private string _name;

        /// <summary>
        /// The icon elements of the format, under the name DrawingImageHelpers reads them by.
        /// </summary>
        public IconSetElementCollection IconSet => Elements;

        public IconSetFormatEx() {
        }
    }
}
