namespace Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models
{
    /// <summary>
    /// The texts a desktop extension shows when it cannot be saved as it stands.
    /// </summary>
    public static class DesktopExtensionMessages
    {
        public const string LuaScriptMissing = "The extension has no Lua script.";
        public const string PathMissing = "The extension has no icon path.";
        public const string NameMissing = "The extension has no name.";
        public const string DatabaseObjectMissing = "The extension is not assigned to a database object.";

        /// <summary>
        /// {0}: the name of the extension.
        /// </summary>
        public const string OverwriteExistingQuestion = "An extension named \"{0}\" already exists. Overwrite it?";
    }
}
