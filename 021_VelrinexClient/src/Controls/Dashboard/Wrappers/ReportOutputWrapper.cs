/*
 * Wraps a ReportOutput value, starting at List, and offers two texts for it: LocalizedText for
 * display and ToString for a fixed English name per value. GetAllReportOutputs creates new
 * wrappers for all five values through the implicit conversion. It lists them alphabetically, not
 * in the order of the switch cases.
 */
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using System;
using System.Collections.Generic;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
	public class ReportOutputWrapper : EnumerableWrapper<ReportOutput>
	{
		public ReportOutputWrapper()
		{
			this.Type = ReportOutput.List;
		}

		public string LocalizedText
		{
			get
			{
				switch (this.Type)
				{
					case ReportOutput.List:
						return Languages.Dashboard.TextBlocks.ReportOutput.List.Loc();
					case ReportOutput.Preview:
						return Languages.Dashboard.TextBlocks.ReportOutput.Preview.Loc();
					case ReportOutput.PrintOut:
						return Languages.Dashboard.TextBlocks.ReportOutput.PrintOut.Loc();
					case ReportOutput.PivotGrid:
						return Languages.Dashboard.TextBlocks.ReportOutput.PivotGrid.Loc();
					case ReportOutput.Excel:
						return Languages.Dashboard.TextBlocks.ReportOutput.Excel.Loc();
					default:
						// An unknown value gets the base class text here, while ToString throws
						// for the same value.
						return this.GetInvalidText();
				}
			}
		}

		/// <summary>
		/// Each call builds a new list of new wrappers, so changing one result does not affect
		/// another.
		/// </summary>
		public static IEnumerable<ReportOutputWrapper> GetAllReportOutputs() => new List<ReportOutputWrapper>
		{
			ReportOutput.Excel,
			ReportOutput.List,
			ReportOutput.PivotGrid,
			ReportOutput.Preview,
			ReportOutput.PrintOut
		};

		public override string ToString()
		{
			switch (this.Type)
			{
				case ReportOutput.List:
					return "List";
				case ReportOutput.Preview:
					return "Preview";
				case ReportOutput.PrintOut:
					return "PrintOut";
				case ReportOutput.PivotGrid:
					return "PivotGrid";
				case ReportOutput.Excel:
					return "Excel";
				default:
					// A value cast from an integer outside the five cases throws
					// ArgumentException.
					throw new ArgumentException();
			}
		}

		public static implicit operator ReportOutputWrapper(ReportOutput type) => new ReportOutputWrapper { Type = type };
	}
}
