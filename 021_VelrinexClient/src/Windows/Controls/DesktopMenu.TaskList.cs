using System;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utility;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The task list's loaders (LoadDataAsync): each request's AfterAction puts the rows it got
    /// into the organizer as cards. The fields are read under the names the requests ask for, in
    /// the order they ask for them.
    /// </summary>
    public partial class DesktopMenu : UserControl
    {
        /// <summary>
        /// One item table of the task list and the fixed table loaded with it: both requests cover
        /// the window from two hours ago up to two days ahead, so their rows are appointments
        /// (text, begin, end; the record's first field is the card's tag).
        /// </summary>
        private class DataSetContext
        {
            public DesktopMenu Menu { get; set; }

            public string ItemName { get; set; }

            /// <summary>
            /// The item table's rows: text, begin and end are the second, seventh and eighth fields
            /// of the request.
            /// </summary>
            public void BuildItems(TableData data)
            {
                this.AddAppointments(data, NameLookup.Get(17076), NameLookup.Get(211488), NameLookup.Get(210732), NameLookup.Get(210746));
            }

            /// <summary>
            /// The fixed table's rows, read like the items: first, second, seventh and eighth
            /// fields of its request.
            /// </summary>
            public void LoadRows(TableData data)
            {
                this.AddAppointments(data, NameLookup.Get(210678), NameLookup.Get(211638), NameLookup.Get(210798), NameLookup.Get(210836));
            }

            private void AddAppointments(TableData data, string tagField, string textField, string beginField, string endField)
            {
                if (data?.Table == null || this.Menu?.organizer == null)
                    return;

                foreach (IDataRow row in data.Table.Rows)
                {
                    string text = row[textField]?.ToString();
                    DateTime begin = VelrinexConvert.ToDateTime(row[beginField]);
                    DateTime end = VelrinexConvert.ToDateTime(row[endField]);
                    object tag = row[tagField];
                    UIThread.Invoke(() => this.Menu.organizer.AddAppointment(text, begin, end, tag));
                }
            }
        }

        /// <summary>
        /// One task source of the task list (a table whose open entries are due): its rows are
        /// tasks. The request's fields give, in order: the tag, the text, the user it comes from,
        /// that user's title, first and last name, the date it was given and the date it is due.
        /// </summary>
        private class MenuSource
        {
            public DesktopMenu Owner { get; set; }

            public string Name { get; set; }

            public void LoadTableItems(TableData data)
            {
                if (data?.Table == null || this.Owner?.organizer == null)
                    return;

                // The same names the request asks for (see LoadDataAsync), one list per kind of source.
                string[] fields = this.Name == NameLookup.Get(210870)
                    ? new[] { NameLookup.Get(17076), NameLookup.Get(15060), NameLookup.Get(77142), NameLookup.Get(77248), NameLookup.Get(204538), NameLookup.Get(210714), NameLookup.Get(61602), NameLookup.Get(210994) }
                    : new[] { NameLookup.Get(17076), NameLookup.Get(8528), NameLookup.Get(210958), NameLookup.Get(8562), NameLookup.Get(8606), NameLookup.Get(210714), NameLookup.Get(61602), NameLookup.Get(210994) };

                foreach (IDataRow row in data.Table.Rows)
                {
                    object tag = row[fields[0]];
                    string text = row[fields[1]]?.ToString();
                    string fromUser = row[fields[2]]?.ToString();
                    string fromUserTitle = row[fields[3]]?.ToString();
                    string fromUserFirstName = row[fields[4]]?.ToString();
                    string fromUserLastName = row[fields[5]]?.ToString();
                    DateTime fromDate = VelrinexConvert.ToDateTime(row[fields[6]]);
                    object dueDate = row[fields[7]];
                    UIThread.Invoke(() => this.Owner.organizer.AddTask(text, fromUser, fromUserTitle, fromUserFirstName, fromUserLastName, fromDate, dueDate, tag));
                }
            }
        }
    }
}
