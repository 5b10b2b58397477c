using evrilix.Reporting.DataProviders;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace Velrinex.DataBinding;

/// <summary>
/// Repräsentiert eine Spate in einer Zeile
/// </summary>
/// <remarks>
/// Diese Klasse steuert die Darstellung eines Feldes in einer Listenzeile.
/// </remarks>
public class PrintColumn : ITableColumn
{
	#region PRIVATE

	private readonly DataTableProvider myProvider; // der Datenprovider
	private string mySetLabel = string.Empty; // das Label für die Columne
	internal cField sourceField; // Muss intern sein!!!

	private bool hasRealValue = false;

	#endregion PRIVATE

	/// <summary>
	/// Bestimmt, ob das Feld einen Wert hat, oder ob es sich um den EditRecord handelt.
	/// </summary>
	public bool HasRealValue
	{
		get
		{
			return hasRealValue;
		}
		private set
		{
			hasRealValue = value;
		}
	}

	/// <summary>
	/// Die Zeile, die dieser Spalte zugeordnet ist.
	/// </summary>
	public IDataRow MyRow
	{
		set
		{
			// A row without this field's column leaves the previous value and HasRealValue
			// unchanged.
			if (value.Table.Columns.Contains(sourceField.Name))
			{
				sourceField.Value = value[sourceField.Name];
				HasRealValue = true;
			}
			else
			{
				return;
			}
		}
	}

	#region PUBLIC PROPERTIES

	/// <summary>
	/// Einstellen/lesen der Spaltenbeschriftung
	/// </summary>
	public string Caption => $"{myProvider.TableName}{VelrinexConstants.Print.ColumnSeperator}{sourceField.LinkDatabaseObject}{VelrinexConstants.Print.ColumnSeperator}{this.ColumnName}";

	/// <summary>
	/// Wert der Spalte
	/// </summary>
	public Object RealContent
	{
		get
		{
			// An empty or whitespace-only value counts as missing, so blank strings fall through
			// to the design samples or type defaults below.
			if (this.sourceField.Value != null && this.sourceField.ValueString.Trim() != string.Empty)
			{
				return this.sourceField.Value;
			}

			// In design mode there is no data, so each type gets a visible sample (true, 11,
			// 11.23, the current time, a blank 100x100 bitmap) and text fields show the field's
			// full name.
			if (this.myProvider.ForDesign)
			{
				switch (this.sourceField.Type)
				{
					case eFieldType.Boolean:
						return true;

					case eFieldType.SmallInt:
					case eFieldType.Integer:
						return 11;

					case eFieldType.Double:
						return 11.23;

					case eFieldType.DateTime:
						return DateTime.Now;

					case eFieldType.Time:
						DateTime now = DateTime.Now;
						return now.TimeOfDay;

					case eFieldType.Image:
						return new Bitmap(100, 100);

					default:
						return this.sourceField.CaptionLong;
				}
			}

			// Outside design mode a missing value becomes a neutral default of the field's type,
			// so the report engine never receives null.
			switch (this.sourceField.Type)
			{
				case eFieldType.Boolean:
					return false;

				case eFieldType.SmallInt:
				case eFieldType.Integer:
					return 0;

				case eFieldType.Double:
					return 0;

				case eFieldType.DateTime:
					return DateTime.MinValue;

				case eFieldType.Time:
					return new TimeSpan(0, 0, 0);

				case eFieldType.Image:
					return new Bitmap(100, 100);

				case eFieldType.Memo:
				case eFieldType.Text:
				default:
					return string.Empty;
			}
		}
	}

	/// <summary>
	/// Wert  der Spalte
	/// </summary>
	public Object Content
	{
		get
		{
			// Content checks only for null, unlike RealContent, so an empty string is formatted
			// here rather than replaced by a sample.
			if (this.sourceField.Value != null)
			{
				switch (this.sourceField.Type)
				{
					case eFieldType.Boolean:
						return this.sourceField.ValueBool;

					case eFieldType.SmallInt:
					case eFieldType.Integer:
						return this.sourceField.ValueInt;

					case eFieldType.Double:
						return (decimal)this.sourceField.ValueDouble;

					case eFieldType.DateTime:
						// DateTime.MinValue marks an unset date and is printed as an empty string
						// instead of the year-one date.
						if (this.sourceField.ValueDateTime != DateTime.MinValue)
						{
							return (this.sourceField.ValueDateTime).ToString(CultureInfo.CurrentCulture);
						}
						else
						{
							return string.Empty;
						}

					case eFieldType.Time:
						// Time fields are stored as DateTime; only the time of day is printed, in
						// the "c" format, e.g. 14:05:00.
						return (this.sourceField.ValueDateTime).TimeOfDay.ToString("c", CultureInfo.CurrentCulture);

					case eFieldType.Image:
						// DBNull and empty strings must be caught here because
						// Convert.FromBase64String would throw on them.
						if (this.sourceField.Value != null && this.sourceField.Value != DBNull.Value && this.sourceField.Value.ToString() != string.Empty)
						{
							return this.ToBitmap(this.sourceField.Value);
						}
						else
						{
							return new Bitmap(100, 100);
						}

					case eFieldType.Memo:
					case eFieldType.Text:
					default:
						return this.sourceField.ValueString;
				}
			}

			if (this.myProvider.ForDesign)
			{
				switch (this.sourceField.Type)
				{
					case eFieldType.Boolean:
						return true;

					case eFieldType.SmallInt:
					case eFieldType.Integer:
						return 11;

					case eFieldType.Double:
						return 11.23;

					case eFieldType.DateTime:
						return DateTime.Now.ToString(CultureInfo.CurrentCulture);

					case eFieldType.Time:
						return DateTime.Now.TimeOfDay.ToString("c", CultureInfo.CurrentCulture);

					case eFieldType.Image:
						return new Bitmap(100, 100);

					case eFieldType.Text:
					case eFieldType.Memo:
					default:
						return this.sourceField.CaptionLong;
				}
			}

			switch (this.sourceField.Type)
			{
				case eFieldType.Boolean:
					return false;

				case eFieldType.SmallInt:
				case eFieldType.Integer:
					return 0;

				case eFieldType.Double:
					return 0;

				// With no value and no design mode, date and time fields print an empty string.
				case eFieldType.DateTime:
					return string.Empty;

				case eFieldType.Time:
					return string.Empty;

				case eFieldType.Image:
					return new Bitmap(100, 100);

				case eFieldType.Memo:
				case eFieldType.Text:
				default:
					return string.Empty;
			}
		}
	}

	/// <summary>
	/// Name die der Spalte zugeordnet ist
	/// </summary>
	public string ColumnName
	{
		get
		{
			// Only an exact empty label falls back to the field name; whitespace labels are used
			// as they are.
			if (this.mySetLabel == String.Empty)
			{
				return sourceField.Name; // kein eigener Text, stattdessen den Namen des Feldes anzeigen
			}
			else
			{
				return this.mySetLabel; // eigenen Text als Spaltenbeschriftung anzeigen
			}
		}
		set
		{
			this.mySetLabel = value;
		}
	}

	/// <summary>
	/// Datentype des Inhaltes
	/// </summary>
	public Type DataType
	{
		// The type follows Content, so it can differ per row: Datetime yields string when set,
		// Image yields Bitmap.
		get { return this.Content.GetType(); }
	}

	/// <summary>
	/// Typ des Columnninhaltes für die Auswertung
	/// </summary>
	public evrilix.Reporting.LlFieldType FieldType
	{
		get
		{
			return (evrilix.Reporting.LlFieldType)2049;
		}
	}

	#endregion PUBLIC PROPERTIES

	/// <summary>
	/// Konstruktor für den Datenprovider
	/// </summary>
	/// <param name="source">Feld, das von der Datenbank zurückgeliefert wurde</param>
	/// <param name="myProvider">Datenprovider</param>
	public PrintColumn(cField source, DataTableProvider myProvider)
	{
		this.sourceField = source;
		this.myProvider = myProvider;
	}

	#region TOOLS

	private Bitmap ToBitmap(object value)
	{
		return Base64ToImage(value.ToString());
	}

	/// <summary>
	/// The stored value is expected to be Base64 text of an image file; invalid Base64 throws
	/// FormatException.
	/// </summary>
	private static Bitmap Base64ToImage(string base64String)
	{
		Bitmap bmpReturn = null;
		byte[] bin = Convert.FromBase64String(base64String);

		using MemoryStream stream = new MemoryStream(bin);

		stream.Seek(0, SeekOrigin.Begin);
		using (Image image = Image.FromStream(stream))
		{
			// The image is copied into a new Bitmap because an Image from a stream needs that
			// stream kept open, and the stream is disposed on return.
			bmpReturn = new Bitmap(image);
		}
		if (stream != null)
		{
			stream.Close();
		}

		return bmpReturn;
	}

	public override string ToString()
	{
		return $"OBJ {myProvider.TableName}.{sourceField.Name} --- {this.HasRealValue}";
	}

	#endregion TOOLS
}
