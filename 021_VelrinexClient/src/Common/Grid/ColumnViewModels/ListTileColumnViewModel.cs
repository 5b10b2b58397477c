using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.Column;

namespace Velrinex.Client.Common.Grid.ColumnViewModels
{
	/// <summary>
	/// These setters raise no change notification, so the view does not pick up later changes to
	/// WidthRaw, WidthFit or Text.
	/// </summary>
	public class ListTileColumnViewModel : GridColumnViewModel
	{
		private int _widthRaw;

		public int WidthRaw
		{
			get
			{
				return _widthRaw;
			}
			set
			{
				_widthRaw = value;
			}
		}

		private int _widthFit;

		public int WidthFit
		{
			get
			{
				return _widthFit;
			}
			set
			{
				_widthFit = value;
			}
		}

		/// <summary>
		/// Integer view of the base Width. Reading truncates, so 120.9 reads as 120, and the unset
		/// -1 reads as -1.
		/// </summary>
		public int WidthCorrected
		{
			get
			{
				return (int)Width;
			}
			set
			{
				Width = value;
			}
		}

		private string _text;

		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
			}
		}

		public ListTileColumnViewModel()
		{
		}

		/// <summary>
		/// A column as the layout column describes it: its field, header, font size and width (a
		/// stored width only).
		/// </summary>
		public ListTileColumnViewModel(ColumnXml column)
		{
			FieldName = column.FieldName;
			DisplayName = column.Header;
			FontSize = column.FontSize;
			if (column.Width >= 0)
				Width = column.Width;
		}

		/// <summary>
		/// The font size of the column's cells.
		/// </summary>
		public double FontSize { get; set; }
    }
}
