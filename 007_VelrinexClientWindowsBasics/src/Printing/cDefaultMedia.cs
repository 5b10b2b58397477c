namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// The file extensions of list and label designs.
    /// </summary>
    public static class cDefaultMedia
    {
        public const string LL_DESIGNTEMPLATE_FILE_EXTENSION_DEFAULT = ".lst";
        public const string LL_DESIGNTEMPLATE_LABEL_EXTENSION_DEFAULT = ".lbl";
    }
}
