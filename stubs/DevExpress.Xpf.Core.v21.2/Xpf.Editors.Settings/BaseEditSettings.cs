// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): how a grid column shows
// and edits its values.
using System.Windows;

namespace DevExpress.Xpf.Editors.Settings
{
    public abstract class BaseEditSettings : DependencyObject
    {
        public bool AllowNullInput { get; set; }

        public string DisplayFormat { get; set; }

        /// <summary>How the column's values sit in their cells; the stand-in only keeps it.</summary>
        public EditSettingsHorizontalAlignment HorizontalContentAlignment { get; set; }
    }
}
