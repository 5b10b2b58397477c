/*
 * Converts raw grid cell values into typed values that match a column's cell view type, formats
 * them as display strings, checks type compatibility and derives decimal values. All ConvertValue
 * overloads funnel into one implementation that switches on GridCellViewType. ToDisplayValue can
 * run that conversion first and then hands off to a per-type formatter, which falls back to a
 * default format string when none is given. Conversion failures are caught and logged with the
 * value, format and column details, and the method returns the result it held at that point
 * instead of throwing. CalcDecimalValue retries once with conversion when a direct decimal
 * conversion fails.
 */
using System;
using System.Collections.Generic;
using Velrinex.Client.Common.Grid.Instruments;
using Velrinex.Client.Common.Logging;
using System.Runtime.CompilerServices;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Types;

namespace Velrinex.Client.Common.Grid.Utilities
{
	public static class FieldValueHelpers
	{
		/// <summary>
		/// Used as the logging source type for every log call in this class.
		/// </summary>
		private static readonly Type thisType = typeof(FieldValueHelpers);

		/// <summary>
		/// Takes the view type and field type from the column and passes the column on, so a
		/// failure is logged with its details.
		/// </summary>
		public static object? ConvertValue(this object? objValue, IGridFieldDataProvider? gridColumn)
		{
			return ConvertValueImpl(objValue, gridColumn.CellViewType, gridColumn.FieldType, gridColumn);
		}

		/// <summary>
		/// Derives the cell view type from the field type through ToGridCellViewType.
		/// </summary>
		public static object? ConvertValue(this object objValue, eFieldType fieldType)
		{
			return ConvertValueImpl(objValue, fieldType.ToGridCellViewType(), fieldType);
		}

		public static object? ConvertValue(this object objValue, GridCellViewType cellViewType, eFieldType fieldType)
		{
			return ConvertValueImpl(objValue, cellViewType, fieldType);
		}

		/// <summary>
		/// Null input and empty strings become null. Because retVal starts as the input, a failed
		/// conversion returns the unconverted value. For example, "abc" for a DateTime view makes
		/// Convert.ToDateTime throw, so "abc" is logged and returned.
		/// </summary>
		private static object? ConvertValueImpl(this object? objValue, GridCellViewType cellViewType, eFieldType fieldType, IGridFieldDataProvider? columnForLog = null)
		{
			object? retVal = objValue;

			try
			{
				if (objValue == null)
				{
					retVal = null;
				}
				else if (objValue is string && string.IsNullOrEmpty((string)objValue))
				{
					retVal = null;
				}
				else
				{
					switch (cellViewType)
					{
						case GridCellViewType.TextField:
						case GridCellViewType.TextArea:
							retVal = objValue.ToString();
							break;
						case GridCellViewType.DateTime:
							retVal = Convert.ToDateTime(objValue);
							break;
						case GridCellViewType.Number:
							// ConvertToNumbervalue returns double, so integer fields come back
							// boxed as double too. For example, "42" on an integer field becomes
							// 42L and then 42.0.
							retVal = ConvertToNumbervalue(objValue, fieldType);
							break;
						case GridCellViewType.TimeSpan:
							retVal = ConvertToTimeSpan(objValue);
							break;
						case GridCellViewType.CheckBox:
							retVal = objValue.ConvertToNullableBool();
							break;
						default:
							retVal = objValue;
							break;
					}
				}
			}
			catch (Exception ex)
			{
				LogException("Error converting values", ex, objValue, null, retVal?.ToString(), columnForLog, fieldType, cellViewType);
			}
			return retVal;
		}

		/// <summary>
		/// Non-Double field types go through Convert.ToInt64, which rounds fractions to even: 2.5
		/// gives 2 and 3.5 gives 4. The result is then widened to double.
		/// </summary>
		private static double ConvertToNumbervalue(object objValue, eFieldType fieldType)
		{
			if (fieldType == eFieldType.Double)
			{
				return Convert.ToDouble(objValue);
			}
			return Convert.ToInt64(objValue);
		}


		/// <summary>
		/// Numeric input is read as milliseconds, so 1500 gives 00:00:01.5. Strings go through
		/// TimeSpan.Parse, for example "01:30:00". Unsupported types and parse failures are logged
		/// and yield TimeSpan.Zero rather than an exception.
		/// </summary>
		private static TimeSpan ConvertToTimeSpan(object objValue)
		{
			TimeSpan retVal = TimeSpan.Zero;
			try
			{
				if (objValue is TimeSpan)
				{
					retVal = (TimeSpan)objValue;
				}
				else if (objValue.GetType().IsNumeric(null, true))
				{
					retVal = TimeSpan.FromMilliseconds(Convert.ToDouble(objValue));
				}
				else if (objValue is string)
				{
					retVal = TimeSpan.Parse((string)objValue);
				}
				else
				{
					Log.Error(thisType, $"Unsupported type for a conversion to TimeSpan: {objValue} ({objValue.GetType()}");
				}
			}
			catch (Exception ex)
			{
				Log.Error(thisType, $"Couldn't convert to TimeSpan from {objValue} ({objValue.GetType()}");
			}
			return retVal;
		}

		/// <summary>
		/// Only values that convert to 0 or 1 map to false or true. Anything else gives null,
		/// including failed conversions, because val stays at -1. For example, true converts to 1
		/// and gives true, "2" gives null, and "true" makes ToInt64 throw and so gives null.
		/// </summary>
		private static bool? ConvertToNullableBool(this object objValue)
		{
			Log.Debug(thisType, $"Converting to a bool from {objValue} ({objValue.GetType()}");
			if (objValue is null || (objValue is string && string.IsNullOrEmpty((string)objValue))) return null;
			var val = -1L;
			try
			{
				val = Convert.ToInt64(objValue);
			}
			catch (Exception e)
			{
				Log.Error(thisType, $"Couldn't convert to true/false from {objValue} ({objValue.GetType()}");
			}
			switch (val)
			{
				case 0:
					return false;
				case 1:
					return true;
				default:
					return null;
			}
		}

		/// <summary>
		/// An explicit displayFormat overrides the column's DisplayFormat only when it is
		/// non-empty. Null or empty values display as an empty string, and so does a failure caught
		/// here.
		/// </summary>
		public static string ToDisplayValue(this object objValue, IGridFieldDataProvider? gridColumn, string? displayFormat = null, bool needsConversion = false)
		{
			if (needsConversion)
			{
				objValue = objValue.ConvertValue(gridColumn);
			}
			displayFormat = string.IsNullOrEmpty(displayFormat) ? gridColumn.DisplayFormat : displayFormat;

			string retVal = string.Empty;
			try
			{
				if (objValue is not null && !(objValue is string && string.IsNullOrEmpty((string)objValue)))
				{
					switch (gridColumn.CellViewType)
					{
						case GridCellViewType.TextField:
						case GridCellViewType.TextArea:
							retVal = objValue.ToString();
							break;
						case GridCellViewType.DateTime:
							retVal = ToDateTimeDisplayValue(objValue, gridColumn, displayFormat);
							break;
						case GridCellViewType.Number:
							retVal = ToNumericDisplayValue(objValue, gridColumn, displayFormat);
							break;
						case GridCellViewType.TimeSpan:
							retVal = ToTimeSpanDisplayValue(objValue, gridColumn, displayFormat, false);
							break;
						case GridCellViewType.CheckBox:
							// Only a boxed bool produces a symbol. Other types, such as an
							// unconverted long 1, fail the "as bool?" test and display as empty.
							var boolVal = objValue as bool?;
							var checkVal = boolVal.HasValue ? boolVal.Value ? Texts.SymbolValueChecked : Texts.SymbolValueUnchecked : string.Empty;
							retVal = checkVal;
							break;
						default:
							retVal = string.Empty;
							break;
					}
				}
				else
				{
					retVal = string.Empty;
				}
			}
			catch (Exception ex)
			{
				LogException("Error converting values", ex, objValue, displayFormat, retVal, gridColumn);
			}

			return retVal;
		}

		public static string ToDateTimeDisplayValue(object objValue, IGridFieldDataProvider? gridColumn, string? displayFormat = null)
		{
			string retVal = string.Empty;
			try
			{
				// Field types other than Date, Time and DateTime get an empty format, which
				// DateTime.ToString treats as the general format. The cast needs a boxed DateTime,
				// so a string value throws, is logged, and gives an empty result.
				displayFormat = displayFormat ?? GetDateTimeFormatter(gridColumn.FieldType);
				DateTime val = (DateTime)objValue;
				retVal = val.ToString(displayFormat);
			}
			catch (Exception e)
			{
				LogException("Error converting values", e, objValue, displayFormat, retVal, gridColumn);
			}
			return retVal;
		}

		public static string ToNumericDisplayValue(object objValue, IGridFieldDataProvider? gridColumn, string? displayFormat = null)
		{
			string retVal = string.Empty;
			try
			{
				if (gridColumn.FieldType == eFieldType.Double)
				{
					double val = Convert.ToDouble(objValue);
					// For example, DecimalPlaces 3 gives "F3", so 1.23456 shows as "1.235".
					// Without a Field the format is "F2".
					displayFormat = displayFormat ?? GetFloatFormatter(gridColumn);
					retVal = val.ToString(displayFormat);
				}
				else
				{
					var val = Convert.ToInt64(objValue);
					// The integer formatter returns an empty format, so the value uses default
					// ToString output.
					displayFormat = displayFormat ?? GetIntegerFormatter(gridColumn);
					retVal = val.ToString(displayFormat);
				}
			}
			catch (Exception ex)
			{
				LogException("Error converting values", ex, objValue, displayFormat, retVal, gridColumn);
			}
			return retVal;
		}

		public static string ToTimeSpanDisplayValue(object objValue, IGridFieldDataProvider? gridColumn, string? displayFormat = null, bool needsConversion = false)
		{
			string retVal = string.Empty;
			try
			{
				// An empty format is treated like null so that the default layout below is used.
				if (string.IsNullOrEmpty(displayFormat))
				{
					displayFormat = null;
				}

				if (needsConversion)
				{
					objValue = objValue.ConvertValue(gridColumn);
				}

				TimeSpan val = (TimeSpan)objValue;
				if (displayFormat is null)
				{
					string daysText = val.Days != 0 ? " days: " + val.Days : string.Empty;
					// Hours are TotalHours truncated, so they already include the days. For
					// example, 1 day 2 h 5 min gives TotalHours 26.08 and the text "26:05 days:
					// 1".
					retVal = string.Format("{0}:{1:00}{2}", (int)val.TotalHours, val.Minutes, daysText);
				}
				else
				{
					retVal = val.ToString(displayFormat);
				}
			}
			catch (Exception ex)
			{
				LogException("Error converting values", ex, objValue, displayFormat, retVal, gridColumn);
			}

			return retVal;
		}

		/// <summary>
		/// Returns an empty string for field types that have no date or time meaning.
		/// </summary>
		public static string GetDateTimeFormatter(eFieldType eFieldType)
		{
			if (eFieldType == eFieldType.Date)
				return "d.M.yyyy";
			if (eFieldType == eFieldType.Time)
				return "HH:mm:ss.fff";
			if (eFieldType == eFieldType.DateTime)
				return "d.M.yyyy HH:mm:ss";
			return string.Empty;
		}

		public static string GetFloatFormatter(IGridFieldDataProvider? gridColumn)
		{
			return "F" + (gridColumn.Field?.DecimalPlaces ?? 2);
		}

		public static string GetIntegerFormatter(IGridFieldDataProvider? gridColumn)
		{
			return string.Empty;
		}

		/// <summary>
		/// Null or empty input returns null rather than false, which separates "no value" from
		/// "incompatible". TimeSpan columns accept anything ConvertToTimeSpan handles. CheckBox
		/// columns accept bool or long. Unknown view types are logged and return false.
		/// </summary>
		public static bool? IsCompatibleWith(this object objValue, IGridFieldDataProvider? gridColumn)
		{
			if (objValue is null || (objValue is string && string.IsNullOrEmpty((string)objValue))) return null;
			switch (gridColumn.CellViewType)
			{
				case GridCellViewType.TextField:
				case GridCellViewType.TextArea:
					return true;
				case GridCellViewType.DateTime:
					return objValue is DateTime;
				case GridCellViewType.Number:
					return objValue.GetType().IsNumeric(null, true);
				case GridCellViewType.TimeSpan:
					return objValue is TimeSpan || objValue is string || objValue.GetType().IsNumeric(null, true);
				case GridCellViewType.CheckBox:
					return objValue is bool || objValue is bool? || objValue is long;
				default:
					Log.Error(thisType, $"Unbekannter Wert für Spaltentype {gridColumn.CellViewType} ({gridColumn.Field?.Caption}: {objValue} ({objValue.GetType()}");
					return false;
			}
		}

		/// <summary>
		/// Null or empty values give 0, and a TimeSpan counts as its total seconds, so 1:30 becomes
		/// 90. If the first attempt fails without conversion, it retries once with needsConversion
		/// true. For example, "00:01:30" on a TimeSpan column makes ToDecimal throw, and the retry
		/// yields 90. That retry cannot recurse again, so a second failure returns 0.
		/// </summary>
		public static decimal CalcDecimalValue(this object objValue, IGridFieldDataProvider? gridColumn, bool needsConversion = false)
		{
			decimal retVal = 0;
			try
			{
				object? objVal = objValue;

				if (needsConversion)
				{
					objVal = objVal.ConvertValue(gridColumn);
				}

				if (objVal is null || (objVal is string && string.IsNullOrEmpty((string)objVal))) { return 0; }

				if (objVal is TimeSpan)
				{
					TimeSpan ts = (TimeSpan)objVal;
					objVal = ts.TotalSeconds;
				}

				retVal = Convert.ToDecimal(objVal);
			}
			catch (Exception ex)
			{
				LogException("Error converting values", ex, objValue, null, null, gridColumn);
				if (!needsConversion)
				{
					Log.Error(thisType, "Couldn't convert to a decimal, retrying with conversion");
					retVal = objValue.CalcDecimalValue(gridColumn, true);
				}
			}
			return retVal;
		}



		/// <summary>
		/// Attaches the value, its type, the format, the result and the column details to the
		/// exception data. When a column is given, its FieldType and CellViewType take precedence
		/// over the explicit arguments. CallerMemberName records which method failed.
		/// </summary>
		private static void LogException(string message, Exception exception, object? value, object? format, object? result, IGridFieldDataProvider? gridColumn, eFieldType? fieldType = null, GridCellViewType? cellViewType = null, [CallerMemberName] string callerFnName = null)
		{
			Log.Error(thisType, message, exception.WithData(new Dictionary<string, object?> { { "value", value }, { "type", value?.GetType().FullName }, { "format", format }, { "resultat", result }, { "qfield", gridColumn?.Field?.Caption }, { "fieldType", gridColumn != null ? gridColumn.FieldType : fieldType }, { "cellViewType", gridColumn != null ? gridColumn.CellViewType : cellViewType }, { "qfieldCaption", gridColumn?.DisplayFormat } }), callerFnName);
		}
	}
}
