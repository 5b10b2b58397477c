/*
 * Wraps one database field as a reporting column, giving the reporting library its name, .NET type
 * and value through ITableColumn. Content yields values ready for display, with dates turned into
 * current-culture strings, while RealContent returns the stored value itself. When the field holds
 * nothing, Content always falls back to sample values chosen by field type. RealContent does the
 * same only for a design-time column; otherwise it returns neutral defaults.
 */
using evrilix.Reporting;
using evrilix.Reporting.DataProviders;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Basics.ReportPrinting
{
	public class ReportColumn : ITableColumn
	{
		private cField source;
		/// <summary>
		/// Only RealContent reads this flag; Content ignores it.
		/// </summary>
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
			// Lowercased, so a field named "OrderNo" is exposed as "orderno", and two fields
			// differing only in case get the same column name.
			get => source.Name.ToLower();
		}

		public System.Type DataType
		{
			get => source.Type.NetUnderlyingType;
		}

		public object? Content
		{
			get
			{
				System.DateTime date;

				// A null value skips conversion and returns a sample value for the type, whether
				// or not the column is for design.
				if (Source.Value == null)
				{
					switch (Source.Type)
					{
						case eFieldType.Boolean:
							return true;
						case eFieldType.SmallInt:
						case eFieldType.Integer:
							return 11;
						case eFieldType.Double:
							return 11.23;
						case eFieldType.DateTime:
							date = System.DateTime.Now;
							// Unlike RealContent, which returns the DateTime itself, this returns
							// a string.
							return date.ToString(System.Globalization.CultureInfo.CurrentCulture);
						case eFieldType.Time:
							date = System.DateTime.Now;
							return date.TimeOfDay;
						case eFieldType.Blob:
							return new System.Drawing.Bitmap(100, 100);
						case eFieldType.Object:
						case eFieldType.Memo:
						case eFieldType.Text:
						default:
							return Source.Name;
					}
				}

				// Non-null values go through Convert, which throws if the stored value cannot be
				// converted, for example the string "abc" for an Integer field.
				switch (Source.Type)
				{
					case eFieldType.Boolean:
						return System.Convert.ToBoolean(Source.Value);
					case eFieldType.SmallInt:
					case eFieldType.Integer:
						return System.Convert.ToInt32(Source.Value);
					case eFieldType.Double:
						return System.Convert.ToDouble(Source.Value);
					case eFieldType.DateTime:
						date = System.Convert.ToDateTime(Source.Value);
						// The minimum date is shown as an empty string rather than a formatted
						// date.
						if (date != System.DateTime.MinValue)
							return date.ToString(System.Globalization.CultureInfo.CurrentCulture);
						return string.Empty;
					case eFieldType.Time:
						date = System.Convert.ToDateTime(Source.Value);
						return date.TimeOfDay;
					default:
						return System.Convert.ToString(Source.Value)!;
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

				// A value whose string form is empty or only whitespace, such as "  ", counts as
				// missing and falls through to the substitutes below.
				if (Source.Value != null && System.Convert.ToString(Source.Value)!.Trim() != string.Empty)
					return Source.Value;

				if (ForDesign)
				{
					switch (Source.Type)
					{
						case eFieldType.Boolean:
							return true;
						case eFieldType.SmallInt:
						case eFieldType.Integer:
							return 11;
						case eFieldType.Double:
							return 11.23;
						case eFieldType.DateTime:
							return System.DateTime.Now;
						case eFieldType.Time:
							date = System.DateTime.Now;
							return date.TimeOfDay;
						case eFieldType.Blob:
							return new System.Drawing.Bitmap(100, 100);
						default:
							return Source.Name;
					}
				}

				// Outside design mode a missing value becomes a neutral default for its type:
				// false, 0, DateTime.MinValue, a zero TimeSpan, a new blank 100x100 bitmap, or an
				// empty string.
				switch (Source.Type)
				{
					case eFieldType.Boolean:
						return false;
					case eFieldType.SmallInt:
					case eFieldType.Integer:
						return 0;
					case eFieldType.Double:
						return 0;
					case eFieldType.DateTime:
						return System.DateTime.MinValue;
					case eFieldType.Time:
						return new System.TimeSpan(0, 0, 0);
					case eFieldType.Blob:
						return new System.Drawing.Bitmap(100, 100);
					case eFieldType.Object:
					case eFieldType.Memo:
					case eFieldType.Text:
					default:
						return string.Empty;
				}
			}
		}
		#endregion
	}
}
