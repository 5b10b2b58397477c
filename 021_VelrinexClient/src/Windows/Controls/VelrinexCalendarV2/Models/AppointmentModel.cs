/*
 * Loads calendar appointments from the server's "appointments" and "shared_appointments" tables
 * into AppointmentModel objects, and writes a moved or copied appointment back. Each static loader
 * builds a cFilter tree, opens a ServerConnectorDataTable with it, and maps each returned row to a
 * model, turning the RTF subject into plain text. Edit and Copy reload one row by Id and fire the
 * BeforeSaveRecord plugin event, whose Handled flag cancels the write. They then call Update and
 * fire AfterSaveRecord. From the model, only the start, end and ResourceId values are written
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Extensions;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Velrinex.Types;

using static Velrinex.Client.Windows.Controls.VelrinexDetailViewEx;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Models
{
    /// <summary>
    /// One calendar entry as the view uses it. Both loaders fill ResourceId from the user_id
    /// column, and neither loader sets AllDay.
    /// </summary>
    public class AppointmentModel
    {
        #region Properties

        public string Id { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string Subject { get; set; }
        public bool AllDay { get; set; }
        public string Description { get; set; }
        public string ResourceId { get; set; }
        public string Location { get; set; }
        public bool Private { get; set; }
        public string Color { get; set; }

        #endregion

        /// <summary>
        /// Returns appointments of the given users that touch the window, matched by three
        /// alternatives. Window 1–7 March: 28 Feb–2 Mar matches spanningStart, 3–4 Mar matches
        /// inside, and 6–10 Mar matches startsInside. An entry running from February into April
        /// also matches spanningStart, because it starts on or before the start date and ends on or
        /// after it.
        /// </summary>
        public static async Task<IEnumerable<AppointmentModel>> GetAppointmentsForUsers(IServerConnector connector, IEnumerable<string> userIds, DateTime startDate, DateTime endDate, string filterText)
        {
            var fieldNames = new cFieldNames
            {
                "id",
                "location",
                "start_datetime",
                "end_datetime",
                "description",
                "subject",
                "private",
                "user_id",
                "resource_id",
                "color"
            };

            var filter = new cFilter();

            // Null and empty ids are dropped before the IN list is built, so blank user slots add
            // no value to the comparison.
            filter.Comparisons.Add(new cFilterComparison("user_id", eFieldComparison.In, userIds.Where(u => !string.IsNullOrEmpty(u)).ToInOperator(connector)));

            var spanningStartFilter = new cFilter();

            spanningStartFilter.Comparisons.Add(new cFilterComparison("start_datetime", eFieldComparison.LessEqual, startDate));
            spanningStartFilter.Comparisons.Add(new cFilterComparison("end_datetime", eFieldComparison.GreaterEqual, startDate));

            var insideFilter = new cFilter();

            insideFilter.Comparisons.Add(new cFilterComparison("end_datetime", eFieldComparison.LessEqual, endDate));
            insideFilter.Comparisons.Add(new cFilterComparison("start_datetime", eFieldComparison.GreaterEqual, startDate));

            var startsInsideFilter = new cFilter();

            startsInsideFilter.Comparisons.Add(new cFilterComparison("start_datetime", eFieldComparison.GreaterEqual, startDate));
            startsInsideFilter.Comparisons.Add(new cFilterComparison("start_datetime", eFieldComparison.LessEqual, endDate));
            startsInsideFilter.Comparisons.Add(new cFilterComparison("end_datetime", eFieldComparison.GreaterEqual, startDate));

            var whereFilter = new cFilter();

            // The three alternatives go into one nested group, with the second and third joined by
            // OR. Nesting keeps the OR inside the group instead of mixing it with the user
            // condition.
            whereFilter.Comparisons.Add(new cFilterComparison(spanningStartFilter));
            whereFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, insideFilter));
            whereFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, startsInsideFilter));

            filter.Comparisons.Add(new cFilterComparison(whereFilter));

            // Text that is blank or only whitespace adds no full-text comparison. Other text adds
            // one with an empty field name.
            if (filterText.Trim().Length > 0)
                filter.Comparisons.Add(new cFilterComparison(string.Empty, eFieldComparison.FullText, filterText));

            var table = new ServerConnectorDataTable(connector, "appointments", fieldNames);

            await table.Open(filter, null);

            // ToList materialises the mapped rows while the table is still in scope. The fetched
            // resource_id column is not read, and ResourceId comes from user_id.
            return table.Rows
                .Select(row => new AppointmentModel
                {
                    Subject = table.RtfToText(row.Field<string>("subject"), false),
                    ResourceId = row.Field<string>("user_id"),
                    Location = row.Field<string>("location"),
                    Id = row.Field<string>("id"),
                    StartTime = row.Field<DateTime>("start_datetime"),
                    EndTime = row.Field<DateTime>("end_datetime"),
                    Description = row.Field<string>("description"),
                    Private = row.Field<bool>("private"),
                    Color = row.Field<string>("color")
                }).ToList();
        }

        /// <summary>
        /// Unlike GetAppointmentsForUsers, this needs the whole entry inside the window: start on
        /// or after startDate and end on or before endDate. An entry crossing either edge is not
        /// returned, and userIds is passed on without removing empty values.
        /// </summary>
        public static async Task<IEnumerable<AppointmentModel>> GetSharedAppointmentsForUser(IServerConnector connector, IEnumerable<string> userIds, DateTime startDate, DateTime endDate, string filterText)
        {
            var fieldNames = new cFieldNames
            {
                "user_id",
                "id",
                "start_datetime",
                "end_datetime",
                "description",
                "subject",
                "color",
                "private",
                "created_by",
                "assigned_to"
            };

            var filter = new cFilter();

            filter.Comparisons.Add(new cFilterComparison("user_id", eFieldComparison.In, userIds.ToInOperator(connector)));
            filter.Comparisons.Add(new cFilterComparison("start_datetime", eFieldComparison.GreaterEqual, startDate));
            filter.Comparisons.Add(new cFilterComparison("end_datetime", eFieldComparison.LessEqual, endDate));

            var table = new ServerConnectorDataTable(connector, "shared_appointments", fieldNames);

            await table.Open(filter, null);

            return table.Rows
            .Select(row => new AppointmentModel
            {
                Id = row.Field<string>("id"),
                Private = string.Equals(connector.LoginData?.Username, row.Field<string>("created_by"), StringComparison.OrdinalIgnoreCase)
                    || string.Equals(connector.LoginData?.Username, row.Field<string>("assigned_to"), StringComparison.OrdinalIgnoreCase)
                    || row.Field<bool>("private"),
                StartTime = row.Field<DateTime>("start_datetime"),
                EndTime = row.Field<DateTime>("end_datetime"),
                Description = row.Field<string>("description"),
                Subject = table.RtfToText(row.Field<string>("subject"), false),
                ResourceId = row.Field<string>("user_id"),
                Color = row.Field<string>("color")
            }).ToList();
        }

        /// <summary>
        /// Moves an existing appointment to the model's time range and user. An empty Id returns
        /// before any server call, and other columns keep their stored values.
        /// </summary>
        public async Task Edit(IServerConnector connector)
        {
            if (string.IsNullOrEmpty(Id))
                return;

            var whereFilter = new cFilter();

            whereFilter.Comparisons.Add(new cFilterComparison("id", eFieldComparison.Equal, Id));

            var table = new ServerConnectorDataTable(connector, "appointments");

            await table.Open(whereFilter, null);

            var eventBeforeSave = new EventBeforeSaveRecord(table);

            // The before-save event runs on the loaded table before the row count is checked, so
            // handlers can see a table with no rows. Handled stops the save.
            await connector.DoPluginEvent(this, eventBeforeSave, "BeforeSaveRecord");

            if (eventBeforeSave.Handled)
                return;

            if (table.Rows.Count <= 0)
                return;

            // Edit switches the loaded row into edit mode before its fields are assigned. Update
            // then sends the three changed values to the server.
            await table.Edit();

            table.Fields["start_datetime"].Value = StartTime;
            table.Fields["end_datetime"].Value = EndTime;
            table.Fields["user_id"].Value = ResourceId;

            await table.Update();

            var eventAfterSave = new EventAfterSaveRecord(table);

            // The after-save event gets the same table after Update, so plugins see the saved
            // values.
            await connector.DoPluginEvent(this, eventAfterSave, "AfterSaveRecord");
        }

        /// <summary>
        /// Creates a new appointment from the stored one, using the model's start, end and
        /// ResourceId. No id value is assigned to the new record.
        /// </summary>
        public async Task Copy(IServerConnector connector)
        {
            if (string.IsNullOrEmpty(Id))
                return;

            var whereFilter = new cFilter();

            whereFilter.Comparisons.Add(new cFilterComparison("id", eFieldComparison.Equal, Id));

            var table = new ServerConnectorDataTable(connector, "appointments");

            await table.Open(whereFilter, null);

            // Here the row count is checked before the before-save event, so handlers always
            // receive a table with a loaded row.
            if (table.Rows.Count <= 0)
                return;

            // The source row's values are read before AddNew, and the new record is filled from
            // these saved values.
            var description = table.Fields["description"].Value;
            var allDay = table.Fields["all_day"].Value;
            var location = table.Fields["location"].Value;
            var isPrivate = table.Fields["private"].Value;
            var category = table.Fields["category"].Value;
            var subject = table.Fields["subject"].Value;

            var eventBeforeSave = new EventBeforeSaveRecord(table);

            await connector.DoPluginEvent(this, eventBeforeSave, "BeforeSaveRecord");

            if (eventBeforeSave.Handled)
                return;

            await table.AddNew();

            table.Fields["description"].Value = description;
            table.Fields["all_day"].Value = allDay;
            table.Fields["location"].Value = location;
            table.Fields["private"].Value = isPrivate;
            table.Fields["category"].Value = category;
            table.Fields["subject"].Value = subject;
            // The copy takes the model's current time range and user rather than the stored ones,
            // so a dragged copy lands where it was dropped.
            table.Fields["start_datetime"].Value = StartTime;
            table.Fields["end_datetime"].Value = EndTime;
            table.Fields["user_id"].Value = ResourceId;

            await table.Update();

            var eventAfterSave = new EventAfterSaveRecord(table);

            await connector.DoPluginEvent(this, eventAfterSave, "AfterSaveRecord");
        }
    }
}
