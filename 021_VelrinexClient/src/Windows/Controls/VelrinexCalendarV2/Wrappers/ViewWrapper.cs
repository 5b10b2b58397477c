/*
 * Wraps a scheduler view type so it can be offered as a choice with a localized name. Enum values
 * convert implicitly into wrappers, which the list factory relies on.
 */
namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Wrappers;

using System.Collections.Generic;
using System.Data;
using DevExpress.XtraScheduler;
using Velrinex.Client.Windows.ControlsV2.Common;

public class ViewWrapper : EnumerableWrapper< SchedulerViewType >
{
	public static implicit operator ViewWrapper( SchedulerViewType type )
		=> new() { Type = type };

	/// <inheritdoc />
	public override string ToString()
	{
		switch ( Type )
		{
		case SchedulerViewType.Day:
			return Resources.View_Day;
		case SchedulerViewType.Gantt:
			return Resources.View_Gantt;
		case SchedulerViewType.Month:
			return Resources.View_Month;
		case SchedulerViewType.Timeline:
			return Resources.View_Timeline;
		case SchedulerViewType.Week:
			return Resources.View_Week;
		case SchedulerViewType.WorkWeek:
			return Resources.View_WorkWeek;
		default:
			// Any view type not matched above throws, so listed values must be among these six.
			throw new NoNullAllowedException();
		}
	}

	/// <summary>
	/// Offers five views: Gantt has display text but is not in this list.
	/// </summary>
	public static IEnumerable< ViewWrapper > GetAvailableViews()
		=> new List< ViewWrapper >
		{
			SchedulerViewType.Day,
			SchedulerViewType.Month,
			SchedulerViewType.WorkWeek,
			SchedulerViewType.Week,
			SchedulerViewType.Timeline
		};
}
