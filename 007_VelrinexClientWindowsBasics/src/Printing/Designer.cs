using System.IO;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// The files the report designer and the exports work on, and the names the reports give
    /// their variables.
    /// </summary>
    public static class Designer
    {
        /// <summary>
        /// Put before the names of the program's own report variables.
        /// </summary>
        public const string NamespaceVelrinex = "Velrinex.";

        /// <summary>
        /// The identifier a parameter file uses when it prints the print-variable GUID.
        /// </summary>
        public const string VelrinexPrintVarGuid = "VelrinexPrintVarGuid";

        /// <summary>
        /// The project file of the object's design with the given GUID.
        /// </summary>
        public static string WriteDesignGuidIntoDataFile(string objectName, string designGuid)
        {
            return VelrinexListLabel.GetDefaultDesignFileNameWithCheck(objectName, designGuid, false);
        }

        /// <summary>
        /// The parameter file of a report saved to the table, in the program's temp folder.
        /// </summary>
        public static string CreateParameterFile(string tableToSaveTo, string suffix, bool label)
        {
            return ClientMethods.GetVelrinexTempFileName(VelrinexListLabel.GetDefaultDesignFileName(tableToSaveTo + suffix, null, label));
        }

        /// <summary>
        /// The project file a dashboard design is designed in, in the program's temp folder.
        /// </summary>
        public static string WriteDashboardFile(cDesign design)
        {
            return ClientMethods.GetVelrinexTempFileName(Path.GetFileName(VelrinexListLabel.GetDefaultDesignFileName(design.ObjectName, design.guid, false)));
        }
    }
}
