// Stand-in for a hidden string table (see StringHolders.csproj): decodes nothing, each lookup
// returns the number it was given as text. The two readable-named texts below are called by
// name (the control field's file dialog), not through the table; they hold plain English.
using System.Globalization;

public static class GlobalStrings
{
    public static class Table
    {
        public static string Get(int id) => id.ToString(CultureInfo.InvariantCulture);
    }

    public static string PleaseSelectDatabase_Message => "Please select a database";

    public static string DatabaseFiles_Filter => "Database files (*.db)|*.db|All files (*.*)|*.*";
}
