/*
 * Wraps a scheduler grouping mode so it can be offered as a choice shown with localized text. The
 * implicit conversion lets plain enum values build the choice list.
 */
namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Wrappers;

using System.Collections.Generic;
using System.Data;
using DevExpress.XtraScheduler;
using Velrinex.Client.Windows.ControlsV2.Common;

public class GroupWrapper : EnumerableWrapper< SchedulerGroupType >
{
	public GroupWrapper()
	{
		Type = SchedulerGroupType.Date;
	}

	/// <inheritdoc />
	public override string ToString()
	{
		switch ( Type )
		{
		case SchedulerGroupType.Resource:
			return Resources.GroupType_Resource;
		case SchedulerGroupType.Date:
			return Resources.GroupType_Date;
		case SchedulerGroupType.None:
			return Resources.GroupType_None;
		default:
			// Any value other than the three modes above throws.
			throw new NoNullAllowedException();
		}
	}

	public static implicit operator GroupWrapper( SchedulerGroupType type )
		=> new() { Type = type };

	/// <summary>
	/// Each enum entry becomes a wrapper through the implicit operator, in the order date,
	/// resource, none.
	/// </summary>
	public static List< GroupWrapper > GetAvailableGroups()
		=> new()
		{
			SchedulerGroupType.Date,
			SchedulerGroupType.Resource,
			SchedulerGroupType.None
		};
}
