using evrilix.Reporting;
using evrilix.Reporting.DataProviders;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Basics.ReportPrinting
{
	/// <summary>
	/// Exposes one cField to the reporting engine as a table column, with sample values in design
	/// mode and real values or neutral defaults when printing.
	/// </summary>
	public class ReportColumn : ITableColumn
	{
		private cField source;
		private readonly bool forDesign;

		#region C´tor
		public ReportColumn(cField source, bool forDesign)
		{
			Source = source;
			this.forDesign = forDesign;
		}
		#endregion

		#region Properties
		private cField Source
		{
			get => source;
			set => source = value;
		}

		private bool ForDesign
		{
			get => forDesign;
		}
		#endregion

		#region ITableColumn
		public string ColumnName
		{
			// Column names are lower-cased, so lookups by the engine must use the lower-case form.
			get => source.ToString()!.ToLower();
		}

		public System.Type DataType
		{
			get => source.type.NetUnderlyingType;
		}

		public object? Content
		{
			get
			{
				System.DateTime date;

				// A field with no raw data yields a typed sample value, whatever ForDesign says.
				if (Source.RAWData == null)
				{
					switch (Source.type)
					{
						case eFieldType.BOOL:
							return true;
						case eFieldType.SHORT:
						case eFieldType.INT:
							return 11;
						case eFieldType.DOUBLE:
							return 11.23;
						case eFieldType.DATE_TIME:
							date = System.DateTime.Now;
							// Dates are handed over as text in the current culture, not as
							// DateTime, so Content and RealContent differ in type for DATE_TIME.
							return date.ToString(System.Globalization.CultureInfo.CurrentCulture);
						case eFieldType.TIME:
							date = System.DateTime.Now;
							return date.TimeOfDay;
						case eFieldType.BLOB:
							return new System.Drawing.Bitmap(100, 100);
						case eFieldType.VARBINARY:
						case eFieldType.XML:
						case eFieldType.TEXT:
						default:
							return Source.ToString()!;
					}
				}

				switch (Source.type)
				{
					case eFieldType.BOOL:
						return System.Convert.ToBoolean(Source);
					case eFieldType.SHORT:
					case eFieldType.INT:
						return System.Convert.ToInt32(Source);
					case eFieldType.DOUBLE:
						return System.Convert.ToDouble(Source);
					case eFieldType.DATE_TIME:
						date = System.Convert.ToDateTime(Source);
						// DateTime.MinValue marks an unset date and prints as an empty string.
						if (date != System.DateTime.MinValue)
							return date.ToString(System.Globalization.CultureInfo.CurrentCulture);
						return string.Empty;
					case eFieldType.TIME:
						date = System.Convert.ToDateTime(Source);
						return date.TimeOfDay;
					default:
						return System.Convert.ToString(Source)!;
				}
			}
		}

		public LlFieldType FieldType
		{
			get
			{
				return LlFieldType.Data;
			}
		}

		public object? RealContent
		{
			get
			{
				System.DateTime date;

				// Raw data is passed through unchanged only when its text form is non-blank;
				// whitespace-only values fall through to the sample or default values.
				if (Source.RAWData != null && System.Convert.ToString(Source)!.Trim() != string.Empty)
					return Source.RAWData;

				if (ForDesign)
				{
					switch (Source.type)
					{
						case eFieldType.BOOL:
							return true;
						case eFieldType.SHORT:
						case eFieldType.INT:
							return 11;
						case eFieldType.DOUBLE:
							return 11.23;
						case eFieldType.DATE_TIME:
							// Unlike Content, RealContent returns the DateTime itself rather than
							// a formatted string.
							return System.DateTime.Now;
						case eFieldType.TIME:
							date = System.DateTime.Now;
							return date.TimeOfDay;
						case eFieldType.BLOB:
							return new System.Drawing.Bitmap(100, 100);
						default:
							return Source.ToString()!;
					}
				}

				switch (Source.type)
				{
					case eFieldType.BOOL:
						return false;
					case eFieldType.SHORT:
					case eFieldType.INT:
						return 0;
					case eFieldType.DOUBLE:
						// This is a boxed int 0, not 0.0, even though the column's DataType may be
						// double.
						return 0;
					case eFieldType.DATE_TIME:
						return System.DateTime.MinValue;
					case eFieldType.TIME:
						return new System.TimeSpan(0, 0, 0);
					case eFieldType.BLOB:
						// An empty 100x100 bitmap keeps image fields non-null in both modes.
						return new System.Drawing.Bitmap(100, 100);
					case eFieldType.VARBINARY:
					case eFieldType.XML:
					case eFieldType.TEXT:
					default:
						return string.Empty;
				}
			}
		}
		#endregion
	}
}
