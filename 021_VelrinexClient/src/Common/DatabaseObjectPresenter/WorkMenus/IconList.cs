namespace Velrinex.Client.Common.DatabaseObjectPresenter.WorkMenus
{
    /// <summary>
    /// Keys of the icons the work menu's entries show (WorkMenuItem.Icon). Each constant holds its own
    /// name; an entry without an icon passes an empty string.
    /// </summary>
    public static class IconList
    {
        public const string Actions = nameof(Actions);
        public const string AddNew = nameof(AddNew);
        public const string UndoCheckOut = nameof(UndoCheckOut);
        public const string CheckIn = nameof(CheckIn);
        public const string CheckOut = nameof(CheckOut);
        public const string Copy = nameof(Copy);
        public const string Delete = nameof(Delete);
        public const string Edit = nameof(Edit);
        public const string ExportExcel = nameof(ExportExcel);
        public const string DocumentHistory = nameof(DocumentHistory);
        public const string NewMail = nameof(NewMail);
        public const string Preview = nameof(Preview);
        public const string Print = nameof(Print);
        public const string PrintPreview = nameof(PrintPreview);
        public const string SelectAll = nameof(SelectAll);
        public const string SendEmail = nameof(SendEmail);
    }
}
