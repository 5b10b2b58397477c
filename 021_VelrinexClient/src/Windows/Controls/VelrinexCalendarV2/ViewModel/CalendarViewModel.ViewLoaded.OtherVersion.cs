/*
 * Loads the saved calendar settings for the current connection and applies them to the view model:
 * the active scheduler view, the visible day count, per-view zoom, column width and time scale,
 * the grouping mode and the list of shown users. The view type is set first because the zoom and
 * time-scale blocks only run for the view just chosen. The user list is built in two stages: when
 * "UserSelection" is absent the current user is seeded into the list, and a later "Users" entry is
 * merged into that same list. Both the empty-settings exit and the normal end set
 * hasPendingChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Velrinex.Client.Common.Json;
using DevExpress.Mvvm;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Models;
using Velrinex.Client.Windows.DataLayer;
using System.Windows;
using DevExpress.XtraScheduler;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.ViewModel
{
    public partial class CalendarViewModel : DependencyObject
    {
        public async void ViewLoaded()
        {
            var objSetting = await this.Connection.GetSetting("547458e7-b97a-4f87-9a60-f1286c4b024c", true, true, GuiDefines.CalendarSetting);

            var settingsJson = objSetting.ParsedData;

            // A null value is not equal to string.Empty, so only an empty string takes this early
            // exit, which leaves every view setting at its current value.
            if (string.Equals(settingsJson, string.Empty))
            {
                this.hasPendingChanges = true;
                return;
            }

            var Settings = new JsonElement(settingsJson);

            if (Settings.HasProperty("MonthCount"))
            {
                // The stored number is read as a double and rounded to int, so 2.0 selects Month;
                // codes outside 0 to 5 fall back to Week, the same view as code 1.
                var m = Convert.ToInt32(Settings.GetDoubleProperty("MonthCount"));

                switch (m)
                {
                    case 0:
                        this.SelectedView = SchedulerViewType.Day;
                        break;
                    case 1:
                        this.SelectedView = SchedulerViewType.Week;
                        break;
                    case 2:
                        this.SelectedView = SchedulerViewType.Month;
                        break;
                    case 3:
                        this.SelectedView = SchedulerViewType.Timeline;
                        break;
                    case 4:
                        this.SelectedView = SchedulerViewType.WorkWeek;
                        break;
                    case 5:
                        this.SelectedView = SchedulerViewType.Gantt;
                        break;
                    default:
                        this.SelectedView = SchedulerViewType.Week;
                        break;
                }
            }

            // With no stored value the day count defaults to 3.
            this.DaysCount = Settings.HasProperty("WeekViewDaysCount")
                ? Convert.ToInt32(Settings.GetDoubleProperty("WeekViewDaysCount"))
                : 3;

            if (this.SelectedView != null && this.SelectedView.Type == SchedulerViewType.Day)
            {
                // Day and Timeline read the same three keys, so whichever of the two views is
                // selected takes the stored zoom, width and time scale, and the other keeps its
                // current values.
                if (Settings.HasProperty("ZoomFactor"))
                {
                    this.DayViewSettings.ZoomFactor = Settings.GetDoubleProperty("ZoomFactor");
                }

                if (Settings.HasProperty("ColumnWidth"))
                {
                    this.DayViewSettings.ColumnWidth = Settings.GetDoubleProperty("ColumnWidth");
                }

                // A time scale that TimeSpan.TryParse rejects is skipped rather than thrown,
                // leaving the previous scale in place.
                if (Settings.HasProperty("TimeScale") && TimeSpan.TryParse(Settings.GetStringProperty("TimeScale"), out var dayTimeScale))
                {
                    this.DayViewSettings.TimeScale = dayTimeScale;
                }
            }

            if (this.SelectedView != null && this.SelectedView.Type == SchedulerViewType.Timeline)
            {
                if (Settings.HasProperty("ZoomFactor"))
                {
                    this.TimelineViewSettings.ZoomFactor = Settings.GetDoubleProperty("ZoomFactor");
                }

                if (Settings.HasProperty("ColumnWidth"))
                {
                    this.TimelineViewSettings.ColumnWidth = Settings.GetDoubleProperty("ColumnWidth");
                }

                if (Settings.HasProperty("TimeScale") && TimeSpan.TryParse(Settings.GetStringProperty("TimeScale"), out var timelineTimeScale))
                {
                    this.TimelineViewSettings.TimeScale = timelineTimeScale;
                }
            }

            if (!Settings.HasProperty("UserSelection"))
            {
                var currentUser = this.Connection.CurrentUser;

                List<UserViewModel> users = this.WorkingUser as List<UserViewModel>;

                // All returns true for an empty list, so an empty list also gets the current user
                // appended; if any user fails IsUserSelected, the whole list is replaced by one
                // holding only the current user.
                if (users != null && users.All(this.IsUserSelected))
                {
                    users.Add(new UserViewModel()
                    {
                        UserName = currentUser.Name,
                        UserServerId = currentUser.ServerId
                    });
                }
                else
                {
                    users = new List<UserViewModel>
                    {
                        new UserViewModel()
                        {
                            UserName = currentUser.Name,
                            UserServerId = currentUser.ServerId
                        }
                    };
                }

                this.WorkingUser = users.OrderBy(GetUserDisplayName).ToList();
            }

            if (Settings.HasProperty("ShowCompanyViewState"))
            {
                // Enum.Parse needs the stored text to match a SchedulerGroupType member name and
                // throws otherwise.
                this.GroupType = (SchedulerGroupType)Enum.Parse(typeof(SchedulerGroupType), Settings.GetStringProperty("ShowCompanyViewState"));
            }

            if (Settings.HasProperty("Users"))
            {
                var loadedUsers = Settings.GetArrayProperty("Users").Select(this.FindUser).ToList();

                // When WorkingUser is a List, the loaded users not already present are appended to
                // that same instance.
                List<UserViewModel> unitedUsers = this.WorkingUser as List<UserViewModel>;

                if (unitedUsers == null)
                {
                    unitedUsers = loadedUsers;
                }
                else
                {
                    // Loaded users are added only when no existing entry has the same
                    // UserServerId, so a user seeded above is not added twice.
                    unitedUsers.AddRange(loadedUsers.Where(l => !unitedUsers.Any(u => u.UserServerId == l.UserServerId)).ToList());
                }

                var currentUserServerId = this.Connection.CurrentUserServerId;

                // SingleOrDefault throws if two entries share the current user's server id, and
                // returns null when there is none.
                var activeUser = unitedUsers.SingleOrDefault(x => x.UserServerId == currentUserServerId);

                unitedUsers.Remove(activeUser);

                // For example, with entries for the current user, C and A, the current user is
                // taken out, A and C are sorted by caption, and the current user goes back in at
                // index 0, giving current user, A, C.
                unitedUsers = unitedUsers.Where(HasUser).OrderBy(GetUserCaption).ToList();

                if (activeUser != null)
                {
                    unitedUsers.Insert(0, activeUser);
                }

                this.WorkingUser = unitedUsers;
            }

            this.hasPendingChanges = true;
        }
    }
}
