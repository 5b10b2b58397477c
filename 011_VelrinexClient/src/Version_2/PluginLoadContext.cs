/*
 * Hosts a plugin in its own non-collectible load context and decides where each dependency it asks
 * for is loaded from. Managed assemblies are tried in a fixed order: the plugin's own resolver,
 * then a folder named after the dependency under the plugin path, then the PluginSubfolder folder,
 * then the application folder. A match in the application folder goes into the Default context
 * instead of this one. Native libraries use only the plugin's resolver, and any lookup that fails
 * returns null or IntPtr.Zero so the runtime falls back to its usual probing.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Version_2
{
    internal class PluginLoadContext : AssemblyLoadContext
    {
        private const string PluginSubfolder = "PLUGIN_SUBFOLDER";

        private readonly AssemblyDependencyResolver _resolver;
        private readonly string _applicationPath;
        private readonly string _pluginPath;

        /// <summary>
        /// Counts every load context in the process, Default included, and logs the count; nothing
        /// here acts on the value.
        /// </summary>
        public static int ActiveLoadContexts()
        {
            var cnt = AssemblyLoadContext.All.Count();
            Log.Verbose(typeof(PluginLoadContext), $"Active load contexts count: {cnt}");

            return cnt;
        }


        /// <summary>
        /// With isCollectible false, this context and everything loaded into it can never be
        /// unloaded; assemblyPath seeds the resolver that both Load and LoadUnmanagedDll consult
        /// first.
        /// </summary>
        public PluginLoadContext(string name, string assemblyPath, string applicationPath, string pluginPath) : base(name, isCollectible: false)
        {
            _resolver = new AssemblyDependencyResolver(assemblyPath);
            _applicationPath = applicationPath;
            _pluginPath = pluginPath;
        }

        protected override Assembly? Load(AssemblyName assemblyName)
        {
            try
            {
                // First step: the plugin's own dependency manifest; File.Exists skips a resolved
                // path that has no file on disk.
                string? assemblyPath = _resolver.ResolveAssemblyToPath(assemblyName);
                if (assemblyPath != null && File.Exists(assemblyPath))
                {
                    Log.Verbose(this, "Loading assembly from resolver: " + assemblyName.FullName + " -> " + assemblyPath);
                    Assembly assembly = LoadFromAssemblyPath(assemblyPath);

                    return assembly;
                }

                try
                {
                    // Second step treats the dependency as its own component, so Foo under plugin
                    // path P is looked up as P/Foo/Foo.dll; the empty catch lets any failure fall
                    // through to the next step.
                    string componentPath = Path.Combine(_pluginPath, assemblyName.Name!, assemblyName.Name + ".dll");
                    assemblyPath = new AssemblyDependencyResolver(componentPath).ResolveAssemblyToPath(assemblyName);
                    if (assemblyPath != null && File.Exists(assemblyPath))
                    {
                        Log.Verbose(this, "Loading assembly from resolver: " + assemblyName.FullName + " -> " + assemblyPath);
                        Assembly assembly = LoadFromAssemblyPath(assemblyPath);

                        return assembly;
                    }
                }
                catch
                {
                }

                try
                {
                    // Third step repeats the lookup in the PluginSubfolder folder, for example
                    // P/PluginSubfolder/Foo.dll.
                    string componentPath = Path.Combine(_pluginPath, PluginSubfolder, assemblyName.Name + ".dll");
                    assemblyPath = new AssemblyDependencyResolver(componentPath).ResolveAssemblyToPath(assemblyName);
                    if (assemblyPath != null && File.Exists(assemblyPath))
                    {
                        Log.Verbose(this, "Loading assembly from resolver: " + assemblyName.FullName + " -> " + assemblyPath);
                        Assembly assembly = LoadFromAssemblyPath(assemblyPath);

                        return assembly;
                    }
                }
                catch
                {
                }

                // This step has no inner catch, so its exceptions go to the outer handler, which
                // logs them and returns null.
                string applicationComponentPath = Path.Combine(_applicationPath, assemblyName.Name + ".dll");
                assemblyPath = new AssemblyDependencyResolver(applicationComponentPath).ResolveAssemblyToPath(assemblyName);
                if (assemblyPath != null && File.Exists(assemblyPath))
                {
                    Log.Verbose(this, "Loading assembly from resolver: " + assemblyName.FullName + " -> " + assemblyPath);
                    // Loading into Default means plugins share the host's single copy of this
                    // assembly.
                    Assembly assembly = AssemblyLoadContext.Default.LoadFromAssemblyPath(assemblyPath);

                    return assembly;
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, "Error loading assembly " + assemblyName.FullName + " .....", ex);
            }

            // Null hands the request back to the runtime's default resolution.
            return null;
        }

        protected override IntPtr LoadUnmanagedDll(string unmanagedDllName)
        {
            string? libraryPath = _resolver.ResolveUnmanagedDllToPath(unmanagedDllName);
            if (libraryPath != null)
            {
                return LoadUnmanagedDllFromPath(libraryPath);
            }

            return IntPtr.Zero;
        }
    }
}
