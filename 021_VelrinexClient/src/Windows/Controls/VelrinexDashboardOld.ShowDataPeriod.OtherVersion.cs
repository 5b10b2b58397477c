/*
 * Turns the dashboard's period toggle buttons into date bounds, month numbers and a date label,
 * and builds the database filter for activity records in the chosen span. Each resolver tests the
 * toggles in a fixed order and the first checked one decides. Cases it does not handle fall back
 * to the current time or to 0. UpdateDateLabel and BuildDashboardFilter read StartDate and
 * EndDate, so those must hold the intended span before either runs. ShowData starts the
 * configuration load and the data logic in the background without waiting for them.
 */
using ActiproSoftware.Windows.Extensions;
using DevExpress.Xpf.Charts;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Controls;

/// <summary>
/// Zeigt ein eingebautes Dashboard und kann einfach Daten Übergeben.
/// </summary>   
public partial class VelrinexDashboardOld : UserControl, IDisposable
{
    #region Methoden

    /// <summary>
    /// Berechnet den Beginn des gewählten Zeitraums.
    /// </summary>
    private DateTime ResolvePeriodStart()
    {
        // Stays at the current moment when no toggle is checked, and because the toggles are
        // tested in order, the earliest listed one wins if several are checked.
        DateTime retval = DateTime.Now;

        if (tbDay.IsChecked == true)
        {
            retval = DateTime.Today;
        }
        else if (tbWeek.IsChecked == true)
        {
            retval = DateTime.Now.StartOfWeek();
        }
        else if (tbMonth.IsChecked == true)
        {
            retval = DateTime.Now.StartOfMonth();
        }
        else if (tbQuarter.IsChecked == true)
        {
            retval = DateTime.Now.StartOfQuarter();
        }
        else if (tbYear.IsChecked == true)
        {
            retval = DateTime.Now.StartOfYear();
        }
        else if (tbLastMonth.IsChecked == true)
        {
            retval = DateTime.Now.AddMonths(-1).StartOfMonth();
        }
        else if (tbLastQuarter.IsChecked == true)
        {
            retval = DateTime.Now.AddMonths(-3).StartOfQuarter();
        }
        else if (tbLastYear.IsChecked == true)
        {
            retval = DateTime.Now.AddYears(-1).StartOfYear();
        }
        else if (tbLast2Years.IsChecked == true)
        {
            // Counts whole calendar years back, so on any date in year Y the tbLast2Years span
            // begins at the start of year Y-2.
            retval = DateTime.Now.AddYears(-2).StartOfYear();
        }
        else if (tbLast3Years.IsChecked == true)
        {
            retval = DateTime.Now.AddYears(-3).StartOfYear();
        }
        else if (tbLast4Years.IsChecked == true)
        {
            retval = DateTime.Now.AddYears(-4).StartOfYear();
        }

        return retval;
    }

    /// <summary>
    /// Berechnet das Ende des gewählten Zeitraums.
    /// </summary>                           
    private DateTime ResolvePeriodEnd()
    {
        // Only the toggles up to tbLastQuarter set an end, so with none checked, or with
        // tbLastYear or a multi-year toggle, the span runs up to the current moment.
        DateTime retval = DateTime.Now;

        if (tbDay.IsChecked == true)
        {
            // The day span ends at the present time, not at midnight.
            retval = DateTime.Now;
        }
        else if (tbWeek.IsChecked == true)
        {
            retval = DateTime.Now.EndOfWeek();
        }
        else if (tbMonth.IsChecked == true)
        {
            retval = DateTime.Now.EndOfMonth();
        }
        else if (tbQuarter.IsChecked == true)
        {
            retval = DateTime.Now.EndOfQuarter();
        }
        else if (tbYear.IsChecked == true)
        {
            retval = DateTime.Now.EndOfYear();
        }
        else if(tbLastMonth.IsChecked == true)
        {
            retval = DateTime.Now.AddMonths(-1).EndOfMonth();
        }
        else if (tbLastQuarter.IsChecked == true)
        {
            retval = DateTime.Now.AddMonths(-3).EndOfQuarter();
        }

        return retval;
    }

    /// <summary>
    /// Berechnet den ersten Monat des gewählten Zeitraums.
    /// </summary>
    private int GetFirstMonthOfPeriod(DateTime now)
    {
        // Stays 0 when no month or quarter toggle is checked, which includes the day, week and
        // year toggles.
        int retval = 0;

        if (tbMonth.IsChecked == true)
        {
            retval = now.Month;
        }
        else if (tbLastMonth.IsChecked == true)
        {
            // Uses the passed date's month as it is, just like tbMonth, so the result for the
            // previous month depends on the date the caller passes.
            retval = now.Month;
        }
        else if (tbQuarter.IsChecked == true)
        {
            // Integer division turns the month into a quarter index, so month 5 gives (4/3+1)*3-2
            // = (1+1)*3-2 = 4, April, the first month of the second quarter.
            retval = ((now.Month - 1 ) / 3 + 1) * 3 - 2;
        }
        else if (tbLastQuarter.IsChecked == true)
        {
            retval = ((now.Month - 1) / 3 + 1) * 3 - 2;
        }

        return retval;
    }

    /// <summary>
    /// Berechnet den letzten Monat des gewählten Zeitraums.
    /// </summary>
    private int GetLastMonthOfPeriod(DateTime now)
    {
        int retval = 0;

        if (tbMonth.IsChecked == true)
        {
            retval = now.Month;
        }
        else if (tbLastMonth.IsChecked == true)
        {
            retval = now.Month;
        }
        else if (tbQuarter.IsChecked == true)
        {
            // The quarter index times three gives the quarter's last month, so month 5 gives 6 and
            // month 12 gives (11/3+1)*3 = 12.
            retval = ((now.Month - 1) / 3 + 1) * 3;
        }
        else if (tbLastQuarter.IsChecked == true)
        {
            retval = ((now.Month - 1) / 3 + 1) * 3;
        }
        return retval;
    }

    /// <summary>
    /// Zeigt die Spanne des gewählten Filter an
    /// </summary>
    private void UpdateDateLabel()
    {
        DateTime lowerDateTime = StartDate;
        DateTime upperDateTime = EndDate;

        // The comparison includes the time of day, so two values on the same date but with
        // different times still show "date bis: date".
        tbDate.Text = upperDateTime == lowerDateTime ?
            $"{lowerDateTime.ToShortDateString()}" :
            $"{lowerDateTime.ToShortDateString()} bis: {upperDateTime.ToShortDateString()}";                   
    }

    /// <summary>
    /// Zeigt die Daten des Dashboards an.
    /// </summary>
    public async Task ShowData()
    {
        // Both tasks are discarded, so this method returns before either finishes and any
        // exception they raise is not observed here.
        _ = cApplicationContext.cApplicationConfigurator.ExcuteLoadConfigurationAsync();

        _=  // start parallel
            ShowDataV2Logic();
    }

    /// <summary>
    /// Wraps the item's text in single quotes, so a null item yields two quotes with nothing
    /// between them.
    /// </summary>
    private static string FormatDateText(object item)
        => $"'{item}'";

    /// <summary>
    /// Erstellt eine Filterung für Termintätigkeiten
    /// </summary>
    private cFilter BuildDashboardFilter(string objectGuidColumn, string alternativeField)
    {
        cFilter filter = new();

        // Drops records whose FilterField equals alternativeField.
        filter.Comparisons.Add(new cFilterComparison("FilterField", eFieldComparison.Unequal, alternativeField));
        // Both bounds are inclusive, so changes made exactly at StartDate or EndDate are kept.
        filter.Comparisons.Add(new cFilterComparison("ChangedAt", eFieldComparison.GreaterEqual, StartDate));
        filter.Comparisons.Add(new cFilterComparison("ChangedAt", eFieldComparison.LessEqual, EndDate));
        // Limits the results to records tied to the signed-in user's Guid.
        filter.Comparisons.Add(new cFilterComparison("UserField", eFieldComparison.Equal, Connector.CurrentUser.Guid));
        filter.Comparisons.Add(new cFilterComparison("IsActive", eFieldComparison.Equal, 1));

        cFilter subfilter = new();

        subfilter.Comparisons.Add(new cFilterComparison(objectGuidColumn, eFieldComparison.IsEmpty, 0));
        // The second comparison carries OR, so the group accepts rows where either
        // objectGuidColumn or EventStatus is empty.
        subfilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, "EventStatus", eFieldComparison.IsEmpty, 0));


        // Added as a single nested comparison so that the OR stays inside the group.
        filter.Comparisons.Add(new cFilterComparison(subfilter));

        return filter;
    }

    /// <summary>
    /// Erstellt die Datenbasis für die Dashboard-Ansicht.
    /// </summary>
    public async Task ShowDataV2Logic()
    {
        // Only starts the configuration load and returns without waiting for it.
        _ = cApplicationContext.cApplicationConfigurator.ExcuteLoadConfigurationAsync();       
    }
    
    #endregion
}
