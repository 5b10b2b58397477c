namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Resource keys of the brushes of the classic look, looked up with FindResource (as the
    /// control field's caption bar and caption text do). Each key is the brush's own name.
    /// </summary>
    public static class VelrinexClassicBrushes
    {
        public const string VelrinexBlue = nameof(VelrinexBlue);
        public const string VelrinexGrey = nameof(VelrinexGrey);
    }
}
