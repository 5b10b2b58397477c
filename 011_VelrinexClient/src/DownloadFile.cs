/*
 * Builds, from one plugin name, the file names tied to that plugin (plugin file, assembly, and
 * version, interface and compatibility files), plus flags saying what to download. The constructor
 * normalizes the name and fixes the plugin file and assembly names once. The three version file
 * names are recomputed from PluginName on every read, so changing PluginName later updates them
 * but not the other two.
 */
namespace Velrinex.Client;

/// <summary>
/// Holds the names of the files that belong to a plugin and the versions needed for the plugin
/// </summary>
public class DownloadFile
{
    public string PluginName { get; set; }
    /// <summary>
    /// For example, PluginName "Foo" gives "Foo.mcp" here, "Foo.mif" and "Foo.mic" below.
    /// </summary>
    public string VersionFilename => $"{PluginName}{VersionFilePostFix}";
    public string InterfaceFilename => $"{PluginName}{InterfaceVersionFilePostFix}";
    public string CompatibilityFilename => $"{PluginName}{InterfaceCompatibiltyFilePostFix}";

    public string PluginFileName { get; set; }
    public string PluginAssemblyName { get; set; }
    public string Version { get; set; }
    public int InterfaceVersion { get; set; }
    public static readonly string VersionFilePostFix = ".mcp";
    public static readonly string InterfaceVersionFilePostFix = ".mif";
    public static readonly string InterfaceCompatibiltyFilePostFix = ".mic";
    private static readonly string AssemblyPostFix = "<assembly-postfix>";
    private static readonly string PluginFilePostFix = "<plugin-file-postfix>";

    public bool DoPluginDownload { get; set; }

    public bool DoVersionDownload { get; set; }

    public DownloadFile(string pluginName)
    {
        PluginName = pluginName;

        // remove the postfixes from the plugin name
        if (PluginName.Contains(AssemblyPostFix))
        {
            // Drops the last four characters whenever the name contains the assembly postfix
            // anywhere.
            PluginName = PluginName.Substring(0, PluginName.Length - 4);
        }

        if (PluginName.Contains(PluginFilePostFix))
        {
            PluginName = PluginName.Substring(0, PluginName.Length - 4);
        }

        // build the plugin file name and assembly name
        PluginFileName = PluginName;
        PluginAssemblyName = PluginName + AssemblyPostFix;
        // Appends the postfix only when absent, so it is not doubled.
        if (!PluginFileName.Contains(PluginFilePostFix))
        {
            PluginFileName = PluginFileName + PluginFilePostFix;
        }

        // Defaults: fetch the plugin, skip the version files, and interface version 0 until set.
        DoPluginDownload = true;
        DoVersionDownload = false;
        InterfaceVersion = 0;
    }
}
