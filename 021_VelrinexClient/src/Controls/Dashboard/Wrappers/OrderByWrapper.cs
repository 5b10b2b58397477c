/*
 * Wraps an OrderBy value, starting at NON, and maps it to localized text through the static
 * OrderByToString. ToString calls the same method, so both give the same label.
 * GetAvailableOrderBys yields new wrappers for ASC, DESC and NON, in that order.
 */
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using System.Collections.Generic;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
	public class OrderByWrapper : EnumerableWrapper<OrderBy>
	{
		public OrderByWrapper()
		{
			this.Type = OrderBy.NON;
		}

		public override string ToString() => OrderByWrapper.OrderByToString(this.Type);

		public static implicit operator OrderByWrapper(OrderBy type) => new OrderByWrapper { Type = type };

		/// <summary>
		/// Being static, this maps a bare OrderBy value to text without first creating a wrapper.
		/// </summary>
		public static string OrderByToString(OrderBy ot)
		{
			switch (ot)
			{
				case OrderBy.NON:
					return Languages.Dashboard.TextBlocks.OrderBy.NON.Loc();
				case OrderBy.ASC:
					return Languages.Dashboard.TextBlocks.OrderBy.ASC.Loc();
				case OrderBy.DESC:
					return Languages.Dashboard.TextBlocks.OrderBy.DESC.Loc();
				default:
					// An unknown value shows the same text as NON.
					return Languages.Dashboard.TextBlocks.OrderBy.NON.Loc();
			}
		}

		public static IEnumerable<OrderByWrapper> GetAvailableOrderBys() => new List<OrderByWrapper>
		{
			OrderBy.ASC,
			OrderBy.DESC,
			OrderBy.NON
		};
	}
}
