/*
 * Serializes the calendar's current view state into one indented JSON object and stores it as a
 * setting through the server connector. BackupState writes a view code, a start day index, some
 * view-specific numbers, a fixed time-zone flag, the group type and the ids of the selected users.
 * It then passes the finished text to UpdateSetting. The user ids come from the view model's
 * SelectedUsers member, not from a parameter.
 */
using DevExpress.XtraScheduler;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Wrappers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.ViewModel
{
    public partial class CalendarViewModel: DependencyObject
    {
        #region Backup
        /// <summary>
        /// Returns nothing; the only effect is the UpdateSetting call at the end. serverConnector
        /// is used without a null check, so a null connector throws only after the whole JSON text
        /// has been built.
        /// </summary>
        private void BackupState(SchedulerViewType? viewType, int startDayIndex, double verticalOffset, double horizontalOffset, TimeSpan startTime, double width, double height, TimeSpan endTime, GroupWrapper group, IServerConnector serverConnector)
        {
            var sb = new StringBuilder();

            var textWriter = new StringWriter(sb);

            using (JsonWriter jsonWriter = new JsonTextWriter(textWriter))
            {
                // Indented formatting makes the stored text span several lines instead of one
                // compact line.
                jsonWriter.Formatting = Formatting.Indented;

                jsonWriter.WriteStartObject();

                // --------------- VIEW ------------

                if (viewType == SchedulerViewType.Day || viewType == SchedulerViewType.Week || viewType == SchedulerViewType.Month
                    || viewType == SchedulerViewType.WorkWeek || viewType == SchedulerViewType.Timeline || viewType == SchedulerViewType.Gantt)
                {
                    jsonWriter.WritePropertyName("view");

                    // The stored numbers are not in enum order: WorkWeek is 4 and Timeline is 3.
                    // Any other view type omits "view", as a null viewType does.
                    switch (viewType.Value)
                    {
                        case SchedulerViewType.Day:
                            jsonWriter.WriteValue(0);
                            break;
                        case SchedulerViewType.Week:
                            jsonWriter.WriteValue(1);
                            break;
                        case SchedulerViewType.Month:
                            jsonWriter.WriteValue(2);
                            break;
                        case SchedulerViewType.WorkWeek:
                            jsonWriter.WriteValue(4);
                            break;
                        case SchedulerViewType.Timeline:
                            jsonWriter.WriteValue(3);
                            break;
                        case SchedulerViewType.Gantt:
                            jsonWriter.WriteValue(5);
                            break;
                    }
                }

                // Written for every view type, including a null one, so this key is always present
                // in the object.
                jsonWriter.WritePropertyName("key_153352");
                jsonWriter.WriteValue(startDayIndex);

                // Day and WorkWeek reuse the same three property names with different meanings.
                // For Day they hold the vertical offset, horizontal offset and start time; for
                // WorkWeek they hold width, height and end time. A reader must check "view" to
                // tell them apart. Any other view writes none of the three.
                if (viewType == SchedulerViewType.Day)
                {
                    jsonWriter.WritePropertyName("key_228212");
                    jsonWriter.WriteValue(verticalOffset);

                    jsonWriter.WritePropertyName("key_228250");
                    jsonWriter.WriteValue(horizontalOffset);

                    jsonWriter.WritePropertyName("key_153388");
                    // Json.NET writes a TimeSpan as its string form, so 8 hours is stored as
                    // "08:00:00".
                    jsonWriter.WriteValue(startTime);
                }

                if (viewType == SchedulerViewType.WorkWeek)
                {
                    jsonWriter.WritePropertyName("key_228212");
                    jsonWriter.WriteValue(width);

                    jsonWriter.WritePropertyName("key_228250");
                    jsonWriter.WriteValue(height);

                    jsonWriter.WritePropertyName("key_153388");
                    jsonWriter.WriteValue(endTime);
                }

                // --------------- TIME ZONE ------------

                jsonWriter.WritePropertyName("useTimeZone");
                // Always true, whatever the caller's state.
                jsonWriter.WriteValue(true);

                // --------------- GROUP ------------

                jsonWriter.WritePropertyName("groupType");
                // A null group falls back to grouping by date.
                jsonWriter.WriteValue(group != null ? group.Type : SchedulerGroupType.Date);

                // --------------- USER GROUP ------------
                jsonWriter.WritePropertyName("userGroup");
                jsonWriter.WriteStartArray();

                // The cast gives null when SelectedUsers is null or is not a sequence of
                // reference-type items. In that case userGroup is written as an empty array.
                IEnumerable<object> nuevo = SelectedUsers as IEnumerable<object>;

                if (nuevo != null)
                {
                    // OfType drops any element that is not a UserViewModel, including null
                    // entries, so those add no id to the array.
                    using (IEnumerator<UserViewModel> users = nuevo.OfType<UserViewModel>().GetEnumerator())
                    {
                        UserViewModel usuario;

                        while (users.MoveNext())
                        {
                            usuario = users.Current;
                            jsonWriter.WriteValue(usuario.UserId);
                        }
                    }
                }

                jsonWriter.WriteEndArray();

                jsonWriter.WriteEndObject();
            }

            // sb is read only after the using block has disposed the JSON writer. By then all
            // output, including the closing brace, has been flushed into it.
            serverConnector.UpdateSetting("AppointmentPayload", true, true, "VelrinexCommonWindows/Controls/VelrinexCalendar/Calendar.cs", sb.ToString(), string.Empty);
        }
        #endregion
    }
}
