using System.Reflection;

namespace Velrinex.Client;

public partial class MainWindowV2
{
    private ServerInformation server;

    /// <summary>
    /// The server the window is signed in to (connection state, data cache, user, licence), read
    /// through the window's current connector; the window buttons show it in the info box.
    /// </summary>
    public ServerInformation Server => this.server ??= new ServerInformation(() => this.Connector);

    /// <summary>
    /// The product's name as the client's assembly states it (its product attribute).
    /// </summary>
    public string ProductName => Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
}
