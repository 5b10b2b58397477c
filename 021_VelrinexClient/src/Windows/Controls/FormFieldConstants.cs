using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Settings shared by the editors of a form field (VelrinexControlField).
    /// </summary>
    public static class FormFieldConstants
    {
        /// <summary>
        /// The font family of a field's editor: the detail window's font.
        /// </summary>
        public const string Fonts_Control_Default = ClientMethods.DefaultFontNameDetailWindow;
    }
}
