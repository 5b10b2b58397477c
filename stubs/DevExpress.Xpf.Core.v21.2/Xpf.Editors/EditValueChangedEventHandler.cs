// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj).
namespace DevExpress.Xpf.Editors
{
    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);
}
