// Stand-in for the WPF control suite's map (see DevExpress.Xpf.Core.v21.2.csproj): how a service
// request ended.
namespace DevExpress.Xpf.Map
{
    public enum RequestResultCode
    {
        Success
    }
}
