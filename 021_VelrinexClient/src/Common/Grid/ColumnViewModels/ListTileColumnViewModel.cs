using Velrinex.Client.Common.Models;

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

	}
}
