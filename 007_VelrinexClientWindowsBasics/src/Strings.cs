namespace Velrinex.Client.Windows.Basics
{
    /// <summary>
    /// Default captions of the dialog buttons, in the language Texts is set to.
    /// </summary>
    public static class Strings
    {
        public static string Ok => Texts.Texts.GetText("OK", "OK");

        public static string Cancel => Texts.Texts.GetText("Abbrechen", "Cancel");

        public static string Yes => Texts.Texts.GetText("Ja", "Yes");

        public static string No => Texts.Texts.GetText("Nein", "No");

        public static string Details => Texts.Texts.GetText("Details", "Details");

        public static string CreateFollowUpPosition => Texts.Texts.GetText("Neue Folgeposition anlegen", "Create follow-up position");

        public static string AddToDesktop => Texts.Texts.GetText("Zum Desktop hinzufügen", "Add to desktop");
    }
}
