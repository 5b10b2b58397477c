using System.Windows;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls;

/// <summary>
/// How a report is shown and run (VelrinexBI): as a list, a pivot grid or a chart, and whether its
/// rows were read.
/// </summary>
public partial class VelrinexBIObject
{
	public bool IsPivotGrid { get; set; }

	public bool IsChart { get; set; }

	/// <summary>
	/// True once the report's rows were read (VelrinexBI.wait_OnDone).
	/// </summary>
	public bool Loaded { get; set; }

	/// <summary>
	/// Readies the report's query: its filter is built from the filter fields. The rows are read
	/// once the waiting dialog is done; the number returned is the seconds it waits before that.
	/// </summary>
	public int Execute()
	{
		CreateFilter();
		return 0;
	}

	public partial class CFilterField
	{
		/// <summary>
		/// The control the report's filter bar shows the field in (VelrinexBI.fillFilterFields).
		/// </summary>
		public FrameworkElement XControl { get; set; }

		/// <summary>
		/// The field's description for the report's additional fields.
		/// </summary>
		public CFilterFieldExtension MExt => new CFilterFieldExtension(new CFilterDescription(Caption, Type));
	}

	public class CFilterFieldExtension
	{
		public CFilterFieldExtension(CFilterDescription filter)
		{
			FFilter = filter;
		}

		public CFilterDescription FFilter { get; }
	}

	public record CFilterDescription(string DisplayName, eFieldType FieldType);
}
