// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the editor
// settings of a grid column.
namespace DevExpress.Xpf.Editors.Settings
{
    public abstract class BaseEditSettings
    {
        public string DisplayFormat { get; set; }
    }
}
