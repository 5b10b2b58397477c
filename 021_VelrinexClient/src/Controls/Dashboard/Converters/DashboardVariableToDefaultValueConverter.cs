/*
 * Resolves a dashboard variable's default value into a concrete value at the moment of conversion.
 * A DateTime passes through unchanged. A DefaultVariableValueWrapper is mapped by its Type to a
 * date computed from DateProvider, to a boolean, or to a setting read through the server connector
 * supplied at construction. Because each Convert call resolves the wrapper anew, relative values
 * such as Today follow whatever DateProvider returns at that time. Types with no mapping yield the
 * current time for DateTime targets and null for any other target.
 */
namespace Velrinex.Client.Controls.Dashboard.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using Velrinex.Client.Common.DataLayer.ServerClasses;
    using Velrinex.Client.Controls.Dashboard.Wrappers;
    using Velrinex.Client.Controls.Dashboard.Enumerables;

    public class DashboardVariableToDefaultValueConverter : IValueConverter
    {
        /// <summary>
        /// Used only by the Active* cases, which read settings through StateHolder782 or Avatar
        /// with this connector. The date and boolean cases never touch it.
        /// </summary>
        private readonly IServerConnector serverConnector;

        public DashboardVariableToDefaultValueConverter(IServerConnector connector)
        {
            this.serverConnector = connector;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // The DateTime check runs before the wrapper cast, so an already resolved date is
            // returned as is. Any other non-wrapper value gives null.
            if (value is DateTime)
            {
                return value;
            }

            var wrapper = value as DefaultVariableValueWrapper;
            if (wrapper == null)
            {
                return null;
            }

            DateTime dateTime;
            var typ = wrapper.Type;
            switch (typ)
            {
                // Day-relative cases start from the TodayGetter value and shift it with AddDays.
                // Tomorrow adds 1, Yesterday subtracts 1, DayAfterTomorrow adds 2 and
                // DayBeforYesterday subtracts 2, so a base of the 10th gives the 11th, 9th, 12th
                // and 8th.
                case DefaultVariableValue.Today: return DateProvider.Invoke(DateProvider.TodayGetter);
                case DefaultVariableValue.Tomorrow:
                    dateTime = DateProvider.Invoke(DateProvider.TodayGetter);
                    return dateTime.AddDays(1.0);
                case DefaultVariableValue.Yesterday:
                    dateTime = DateProvider.Invoke(DateProvider.TodayGetter);
                    return dateTime.AddDays(-1.0);
                case DefaultVariableValue.DayAfterTomorrow:
                    dateTime = DateProvider.Invoke(DateProvider.TodayGetter);
                    return dateTime.AddDays(2.0);
                case DefaultVariableValue.DayBeforYesterday:
                    dateTime = DateProvider.Invoke(DateProvider.TodayGetter);
                    return dateTime.AddDays(-2.0);
                // Period cases start from the NowGetter value instead. Week cases pass it to
                // Xenon.Invoke with Monday and a selector that differs per case. Month and year
                // cases pass it to DateTimeCalculator.Invoke with the matching boundary member.
                case DefaultVariableValue.ThisWeekStart:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    return Xenon.Invoke(dateTime, DayOfWeek.Monday, Xenon.Secondary);
                case DefaultVariableValue.ThisMonthStart:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    return DateTimeCalculator.Invoke(dateTime, DateTimeCalculator.MonthStart);
                case DefaultVariableValue.ThisYearStart:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    return DateTimeCalculator.Invoke(dateTime, DateTimeCalculator.YearStart);
                case DefaultVariableValue.PreviousWeekStart:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    return Xenon.Invoke(dateTime, DayOfWeek.Monday, Xenon.Tertiary);
                case DefaultVariableValue.PreviousMonthStart:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    return DateTimeCalculator.Invoke(dateTime, DateTimeCalculator.PreviousMonthStart);
                case DefaultVariableValue.PreviousYearStart:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    return DateTimeCalculator.Invoke(dateTime, DateTimeCalculator.PreviousYearStart);
                case DefaultVariableValue.NextWeekStart:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    return Xenon.Invoke(dateTime, DayOfWeek.Monday, Xenon.Quaternary);
                case DefaultVariableValue.NextMonthStart:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    return DateTimeCalculator.Invoke(dateTime, DateTimeCalculator.NextMonthStart);
                case DefaultVariableValue.NextYearStart:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    return DateTimeCalculator.Invoke(dateTime, DateTimeCalculator.NextYearStart);
                case DefaultVariableValue.ThisWeekEnd:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    return Xenon.Invoke(dateTime, DayOfWeek.Monday, Xenon.Primary);
                case DefaultVariableValue.ThisMonthEnd:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    return DateTimeCalculator.Invoke(dateTime, DateTimeCalculator.MonthEnd);
                case DefaultVariableValue.ThisYearEnd:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    return DateTimeCalculator.Invoke(dateTime, DateTimeCalculator.YearEnd);
                case DefaultVariableValue.PreviousWeekEnd:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    // The previous week end takes two steps: first Xenon with Tertiary, as in
                    // PreviousWeekStart, then Xenon with Primary on that result, as in
                    // ThisWeekEnd.
                    return Xenon.Invoke(Xenon.Invoke(dateTime, DayOfWeek.Monday, Xenon.Tertiary), DayOfWeek.Monday, Xenon.Primary);
                case DefaultVariableValue.PreviousMonthEnd:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    // Previous and next month or year ends are chained the same way. The shifted
                    // start is computed first, and MonthEnd or YearEnd is then taken from that
                    // start rather than from now.
                    return DateTimeCalculator.Invoke(DateTimeCalculator.Invoke(dateTime, DateTimeCalculator.PreviousMonthStart), DateTimeCalculator.MonthEnd);
                case DefaultVariableValue.PreviousYearEnd:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    return DateTimeCalculator.Invoke(DateTimeCalculator.Invoke(dateTime, DateTimeCalculator.PreviousYearStart), DateTimeCalculator.YearEnd);
                case DefaultVariableValue.NextWeekEnd:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    // Unlike the other week end cases, NextWeekEnd is a single Xenon call with the
                    // Cached selector.
                    return Xenon.Invoke(dateTime, DayOfWeek.Monday, Xenon.Cached);
                case DefaultVariableValue.NextMonthEnd:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    return DateTimeCalculator.Invoke(DateTimeCalculator.Invoke(dateTime, DateTimeCalculator.NextMonthStart), DateTimeCalculator.MonthEnd);
                case DefaultVariableValue.NextYearEnd:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    return DateTimeCalculator.Invoke(DateTimeCalculator.Invoke(dateTime, DateTimeCalculator.NextYearStart), DateTimeCalculator.YearEnd);
                // Each Active* case reads one SettingsNode member from what StateHolder782.Invoke
                // returns for the connector. ActiveClient alone goes through Avatar.Invoke
                // instead.
                case DefaultVariableValue.ActiveUser: return SettingsNode.Invoke(StateHolder782.Invoke(serverConnector, StateHolder782.Instance), SettingsNode.Instance11);
                // Yes and No give booleans, so the result is not always a DateTime.
                case DefaultVariableValue.Yes: return true;
                case DefaultVariableValue.No: return false;
                case DefaultVariableValue.LastComplete12Months:
                    dateTime = DateProvider.Invoke(DateProvider.NowGetter);
                    // LastComplete12Months passes the now value by ref to SharedInstanceHolder42
                    // with -1 and Instance1, then applies YearStart. Last12MonthsStart applies
                    // MonthStart first and makes that call afterwards.
                    return DateTimeCalculator.Invoke(SharedInstanceHolder42.Invoke(ref dateTime, -1, SharedInstanceHolder42.Instance1), DateTimeCalculator.YearStart);
                case DefaultVariableValue.Last12MonthsStart:
                    dateTime = DateTimeCalculator.Invoke(DateProvider.Invoke(DateProvider.NowGetter), DateTimeCalculator.MonthStart);
                    return SharedInstanceHolder42.Invoke(ref dateTime, -1, SharedInstanceHolder42.Instance1);
                // None returns null directly, so unlike the unmapped cases below it gives null
                // even for a DateTime target.
                case DefaultVariableValue.None: return null;
                case DefaultVariableValue.ActiveClient: return SettingsNode.Invoke(Avatar.Invoke(serverConnector, Avatar.Instance), SettingsNode.Instance10);
                case DefaultVariableValue.ActiveLocation: return SettingsNode.Invoke(StateHolder782.Invoke(serverConnector, StateHolder782.Instance), SettingsNode.Instance12);
                case DefaultVariableValue.ActiveClientGroup: return SettingsNode.Invoke(StateHolder782.Invoke(serverConnector, StateHolder782.Instance), SettingsNode.Instance13);
                case DefaultVariableValue.ActiveSalesUnit: return SettingsNode.Invoke(StateHolder782.Invoke(serverConnector, StateHolder782.Instance), SettingsNode.Instance14);
                case DefaultVariableValue.ActivePurchaseUnit: return SettingsNode.Invoke(StateHolder782.Invoke(serverConnector, StateHolder782.Instance), SettingsNode.Instance15);
                // Client, ClientGroup, Location, All and any value without its own case leave the
                // switch and reach the fallback below.
                case DefaultVariableValue.Client:
                case DefaultVariableValue.ClientGroup:
                case DefaultVariableValue.Location:
                case DefaultVariableValue.All:
                default:
                    break;
            }

            // For a DateTime target the fallback supplies the NowGetter value, so a date binding
            // still receives a value. Other targets get null.
            if (targetType == typeof(DateTime))
            {
                return DateProvider.Invoke(DateProvider.NowGetter);
            }

            return null;
        }

        /// <summary>
        /// Conversion runs one way only, and a binding that writes back through this converter gets
        /// NotImplementedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
