using System;

namespace Velrinex.Client.Common.Lua.Common
{
    /// <summary>
    /// Stellt den Header zu einem Lua-Skript-Assembly da<br />
    /// Wird üblicherweise aus der JSON-Header-Datei im Assembly deserialisiert
    /// </summary>
    public class LuaLibAssembly
    {
        /// <summary>
        /// Der Name des Assemblies
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Die Version des Assembly-Releases
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// Die Beschreibung des Assembly-Releases
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Quellcode, der mit Alpha-Code-Releases geliefert wird
        /// </summary>
        public string AlphaSourceCode { get; set; }

        /// <summary>
        /// Alpha-Assembly-Version
        /// </summary>
        public string AlphaVersion { get; set; }

        /// <summary>
        /// Alpha-Code-Beschreibung (wie bekannte Fehler, …)
        /// </summary>
        public string AlphaDescription { get; set; }

        /// <summary>
        /// Beta-Code
        /// </summary>
        public string BetaSourceCode { get; set; }

        /// <summary>
        /// Assembly-Version für die Beta-Code-stufe
        /// </summary>
        public string BetaVersion { get; set; }

        /// <summary>
        /// Beta-Stufen-spezifische Beschreibung
        /// </summary>
        public string BetaDescription { get; set; }

        /// <summary>
        /// Stabiler Quellcode
        /// </summary>
        public string StableSourceCode { get; set; }

        /// <summary>
        /// Beschreibung der Stabilen Stufe
        /// </summary>
        public string StableDescription { get; set; }

        /// <summary>
        /// Assembly-Stufe der Stabilen Stufe
        /// </summary>
        public string StableVersion { get; set; }

        /// <summary>
        /// File name of the stable stage's assembly, relative to the application directory
        /// </summary>
        public string AssemblyName { get; set; }

        /// <summary>
        /// File name of the alpha stage's assembly, relative to the application directory
        /// </summary>
        public string AlphaAssemblyName { get; set; }

        /// <summary>
        /// File name of the beta stage's assembly, relative to the application directory
        /// </summary>
        public string BetaAssemblyName { get; set; }
    


        /// <summary>
        /// The library's ID in the LuaLib table (the name the scripts require it by)
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// The library's long name
        /// </summary>
        public string LongName { get; set; }

        /// <summary>
        /// The library's long name with its version
        /// </summary>
        public string LongNameExpanded { get; set; }

        public string VersionMajor { get; set; }

        public string VersionMinor { get; set; }

        public string VersionBuild { get; set; }

        public string VersionDistribution { get; set; }

        /// <summary>
        /// The platform the library's assembly is built for
        /// </summary>
        public string Platform { get; set; }

        /// <summary>
        /// The library's type (release, alpha or beta stage)
        /// </summary>
        public string LibraryType { get; set; }

        /// <summary>
        /// The framework the library's assembly targets
        /// </summary>
        public string TargetFramework { get; set; }
    }
}
