/*
 * Applies the styling options stored in the grid's JSON settings to the control and its columns.
 * Grid-wide options set the font, size, weight, style and background colours of the total summary,
 * along with the hierarchy type. Per-column entries are then matched to existing columns by ID and
 * set each column's total-summary font and colours. Each setting is applied only when its key is
 * present. The first exception stops all later settings, and it is logged rather than rethrown.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Logging;
using Velrinex.Forms;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
	/// <summary>
	/// Interaktionslogik für VelrinexGrid.xaml
	/// </summary>
	public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IReportUIGrid
	{
		private void SetGridProperties()
		{
			try
			{
				// An empty JSON string skips every setting and leaves the current property values
				// as they are.
				if (this.Json.Length > 0)
				{
					if (JsonHelper.PropertyExists((object)this, JsonProperties.TotalSummaryFontFamily))
					{
						var fontName = JsonHelper.Get<string>((object)this, JsonProperties.TotalSummaryFontFamily);
						// A null or empty font name falls back to the system message font rather
						// than leaving the previous value.
						this.TotalSummaryFontFamily = string.IsNullOrEmpty(fontName) ? SystemFonts.MessageFontFamily : new System.Windows.Media.FontFamily(fontName);
					}

					if (JsonHelper.PropertyExists((object)this, JsonProperties.TotalSummaryFontSize))
						this.TotalSummaryFontSize = (int)JsonHelper.Get<Int64>((object)this, JsonProperties.TotalSummaryFontSize);

					if (JsonHelper.PropertyExists((object)this, JsonProperties.TotalSummaryBold))
					{
						// Case-sensitive match against the text of FontWeights.Bold, for example
						// "Bold"; any other value, such as "bold", gives Normal.
						this.TotalSummaryFontWeight = JsonHelper.Get<string>((object)this, JsonProperties.TotalSummaryBold) == FontWeights.Bold.ToString() ? FontWeights.Bold : FontWeights.Normal;
					}

					if (JsonHelper.PropertyExists((object)this, JsonProperties.TotalSummaryItalic))
					{
						this.TotalSummaryFontStyle = JsonHelper.Get<string>((object)this, JsonProperties.TotalSummaryItalic) == FontStyles.Italic.ToString() ? FontStyles.Italic : FontStyles.Normal;
					}

					if (JsonHelper.PropertyExists((object)this, JsonProperties.FooterTotalSummaryBackGroundColor))
					{
						// ConvertFromString throws on text it cannot parse; the outer catch then
						// logs the error and skips every setting after this one, including all
						// column settings.
						var colorValue = ColorConverter.ConvertFromString(JsonHelper.Get<string>((object)this, JsonProperties.FooterTotalSummaryBackGroundColor));
						if (colorValue != null)
							this.FooterTotalSummaryBackGround = new SolidColorBrush((Color)colorValue);
					}

					if (JsonHelper.PropertyExists((object)this, JsonProperties.TotalSummaryBackGroundColor))
					{
						var colorValue = ColorConverter.ConvertFromString(JsonHelper.Get<string>((object)this, JsonProperties.TotalSummaryBackGroundColor));
						if (colorValue != null)
							this.TotalSummaryBackGround = new SolidColorBrush((Color)colorValue);
					}

					if (JsonHelper.PropertyExists((object)this, JsonProperties.Type))
					{
						var type = JsonHelper.Get<string>((object)this, JsonProperties.Type);
						// Values other than these two leave GridHierarchyType unchanged.
						if (type == "TreeView")
							this.GridHierarchyType = GridHierarchyType.TreeView;
						if (type == "MasterDetail")
							this.GridHierarchyType = GridHierarchyType.MasterDetail;
					}

					// Column entries are applied only to columns that already exist, so this needs
					// the grid's columns to be built first.
					if (this.Columns != null && JsonHelper.PropertyExists((object)this, JsonProperties.Columns))
					{
						var allColumns = JsonHelper.Get<JsonElement>((object)this, JsonProperties.Columns);

						foreach (JsonElement column in Enumerable.Cast<JsonElement>((IEnumerable)allColumns))
						{
							JsonHelper.SetName(column, (string)column.Name);

							// Entries without an ID, or whose ID matches no column, are skipped
							// silently.
							if (!JsonHelper.PropertyExists(column, JsonProperties.ID))
								continue;

							VelrinexGridColumn col = this.Columns.Item(JsonHelper.Get<string>(column, JsonProperties.ID));
							if (col == null)
								continue;

							// Unlike the grid-level font, an empty font name here leaves the
							// column's font unchanged instead of falling back to a system font.
							if (JsonHelper.PropertyExists(column, "Fonttype") && JsonHelper.Get<string>(column, "Fonttype").Length > 0)
							{
								col.TotalSummaryFontFamily = new System.Windows.Media.FontFamily((string)JsonHelper.Get<string>(column, "Fonttype"));
							}

							if (JsonHelper.PropertyExists(column, "Headersized"))
							{
								col.TotalSummaryFontSize = (int)JsonHelper.Get<Int64>(column, "Headersized");
							}

							if (JsonHelper.PropertyExists(column, "Boldheadertext"))
							{
								col.TotalSummaryFontWeight = JsonHelper.Get<string>(column, "Boldheadertext") == FontWeights.Bold.ToString() ? FontWeights.Bold : FontWeights.Normal;
							}

							if (JsonHelper.PropertyExists(column, "Italicheadertext"))
							{
								col.TotalSummaryFontStyle = JsonHelper.Get<string>(column, "Italicheadertext") == FontStyles.Italic.ToString() ? FontStyles.Italic : FontStyles.Normal;
							}

							if (JsonHelper.PropertyExists(column, JsonProperties.TotalSummaryBackGroundColor))
							{
								var colorValue = ColorConverter.ConvertFromString(JsonHelper.Get<string>(column, JsonProperties.TotalSummaryBackGroundColor));
								if (colorValue != null)
									col.TotalSummaryBackGround = new SolidColorBrush((Color)colorValue);
							}

							// TotalColor sets the foreground (text) brush of the column's summary,
							// while the key above sets its background.
							if (JsonHelper.PropertyExists(column, JsonProperties.TotalColor))
							{
								var colorValue = ColorConverter.ConvertFromString(JsonHelper.Get<string>(column, JsonProperties.TotalColor));
								if (colorValue != null)
									col.TotalSummaryForeground = new SolidColorBrush((Color)colorValue);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				// Settings applied before the failure stay in effect, so the grid can end up
				// partly configured.
				this.LogError(e);
			}
		}
	}
}
