namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Names of the core extension's objects and columns that the list treats specially when it
    /// builds its field names (VelrinexGrid.GetFieldNamesAsync). Each value is the name itself.
    /// </summary>
    public static class CoreExtensionObjectNames
    {
        /// <summary>The time records object; its lists get no image or check column.</summary>
        public const string eTime = nameof(eTime);

        /// <summary>The column of a record's file image.</summary>
        public const string cFileImageId = nameof(cFileImageId);
    }
}
