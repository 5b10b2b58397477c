/*
 * Wraps an Operator value, starting at AND, and turns it into localized text. GetAllOperators
 * returns new wrappers for both values, each created through the implicit conversion.
 */
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using System;
using System.Collections.Generic;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
	public class OperatorWrapper : EnumerableWrapper<Operator>
	{
		public OperatorWrapper()
		{
			this.Type = Operator.AND;
		}

		public static implicit operator OperatorWrapper(Operator type) => new OperatorWrapper { Type = type };

		public override string ToString()
		{
			switch (this.Type)
			{
				case Operator.AND:
					return Languages.Dashboard.TextBlocks.Operators.AND.Loc();
				case Operator.OR:
					return Languages.Dashboard.TextBlocks.Operators.OR.Loc();
				default:
					// Any value other than AND or OR shows the AND text rather than failing.
					return Languages.Dashboard.TextBlocks.Operators.AND.Loc();
			}
		}

		public static IEnumerable<OperatorWrapper> GetAllOperators() => new List<OperatorWrapper>
		{
			Operator.AND,
			Operator.OR
		};
	}
}
