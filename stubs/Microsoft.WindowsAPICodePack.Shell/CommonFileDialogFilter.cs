// Replacement for the shell dialogs (see Microsoft.WindowsAPICodePack.Shell.csproj): one file type choice, a
// display name and its patterns ("*.pdf" or "*.txt;*.log").
namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public class CommonFileDialogFilter
    {
        public CommonFileDialogFilter(string displayName, string extensionList)
        {
            DisplayName = displayName;
            ExtensionList = extensionList;
        }

        public string DisplayName { get; set; }

        public string ExtensionList { get; set; }

        /// <summary>
        /// The filter as the framework dialogs take it: "name|patterns".
        /// </summary>
        internal string ToFilterString()
        {
            return DisplayName + "|" + ExtensionList;
        }
    }
}
