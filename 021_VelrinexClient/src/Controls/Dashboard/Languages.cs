using Velrinex.Client.Common.Wrappers;
using Resources = Velrinex.Client.Windows.Controls.Properties.Resources;

namespace Velrinex.Client.Controls.Dashboard
{
    /// <summary>
    /// Keys of the dashboard's display texts, named by their place (Dashboard.TextBlocks.Group.Entry).
    /// Each key is its own dotted path; <see cref="LanguagesExtensions.Loc"/> turns it into the text
    /// of the controls' resources.
    /// </summary>
    public static class Languages
    {
        public static class Dashboard
        {
            public static class TextBlocks
            {
                /// <summary>
                /// Shown for a wrapper whose value has no text of its own.
                /// </summary>
                public const string InvalidValue = "Dashboard.TextBlocks.InvalidValue";

                public static class ListTileSource
                {
                    public const string Sql = "Dashboard.TextBlocks.ListTileSource.Sql";
                    public const string LuaSql = "Dashboard.TextBlocks.ListTileSource.LuaSql";
                    public const string LuaDataTable = "Dashboard.TextBlocks.ListTileSource.LuaDataTable";
                    public const string DatabaseObject = "Dashboard.TextBlocks.ListTileSource.DatabaseObject";
                }

                public static class Operators
                {
                    public const string AND = "Dashboard.TextBlocks.Operators.AND";
                    public const string OR = "Dashboard.TextBlocks.Operators.OR";
                }

                public static class OrderBy
                {
                    public const string ASC = "Dashboard.TextBlocks.OrderBy.ASC";
                    public const string DESC = "Dashboard.TextBlocks.OrderBy.DESC";
                    public const string NON = "Dashboard.TextBlocks.OrderBy.NON";
                }

                public static class ReportOutput
                {
                    public const string Excel = "Dashboard.TextBlocks.ReportOutput.Excel";
                    public const string List = "Dashboard.TextBlocks.ReportOutput.List";
                    public const string PivotGrid = "Dashboard.TextBlocks.ReportOutput.PivotGrid";
                    public const string Preview = "Dashboard.TextBlocks.ReportOutput.Preview";
                    public const string PrintOut = "Dashboard.TextBlocks.ReportOutput.PrintOut";
                }
            }
        }

        /// <summary>
        /// Texts of the detail view's attachments.
        /// </summary>
        public static class TranslationVelrinex
        {
            public static string Attachments__Delete => "TranslationVelrinex.Attachments__Delete".Loc();
            public static string Attachments__Delete_Message => "TranslationVelrinex.Attachments__Delete_Message".Loc();
        }
    }

    public static class LanguagesExtensions
    {
        /// <summary>
        /// The text stored under the key in the controls' resources; a key without a text is
        /// returned as it is.
        /// </summary>
        public static string Loc(this string key)
        {
            return Resources.ResourceManager.GetString(key) ?? key;
        }

        /// <summary>
        /// The text for a wrapper value that has none of its own: the invalid-value text followed
        /// by the value.
        /// </summary>
        public static string GetInvalidText<T>(this EnumerableWrapper<T> wrapper)
        {
            return $"{Languages.Dashboard.TextBlocks.InvalidValue.Loc()} ({wrapper.Type})";
        }
    }
}
