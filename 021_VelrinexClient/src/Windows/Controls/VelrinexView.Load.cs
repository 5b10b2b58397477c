/*
 * Turns grid state into strings. GetColumnStyleJson builds a one-line JSON object for a column.
 * SaveLayoutLocal saves the grid layout to text and writes the icons of format conditions held in
 * formatConditions into the layout XML. It pairs each condition with an XML entry by position.
 */
using Velrinex.Client.Controls.Dashboard.Extensions;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings;
using Newtonsoft.Json;


namespace Velrinex.Client.Windows.Controls {
    public partial class VelrinexGrid  {
		/// <summary>
		/// Style values are written only when CellStyle is set, and colours only when they are
		/// non-null. The unbound header, expression and type are written only when the expression
		/// is non-empty.
		/// </summary>
		private string GetColumnStyleJson(GridColumn column) {
			var stringWriter = new StringWriter(new StringBuilder());
			using (JsonWriter writer = new JsonTextWriter(stringWriter))
			{
				writer.Formatting = Formatting.None;
				writer.WriteStartObject();
				writer.WritePropertyName("");
				writer.WriteValue(column.FieldName);
				writer.WritePropertyName("");
				writer.WriteValue(column.ActualWidth);
				if (column.CellStyle != null){
					writer.WritePropertyName("");
					writer.WriteValue(Convert.ToString(GetColumnStyleValue(column, TextElement.FontFamilyProperty)));
					writer.WritePropertyName("");
					writer.WriteValue(GetColumnStyleValue(column, TextElement.FontSizeProperty));
					writer.WritePropertyName("");
					writer.WriteValue(Convert.ToString(GetColumnStyleValue(column, TextElement.FontWeightProperty)));
					writer.WritePropertyName("");
					writer.WriteValue(Convert.ToString(GetColumnStyleValue(column, TextElement.FontStyleProperty)));
					var foreground = GetColumnStyleValue(column, TextElement.ForegroundProperty);
					if (foreground != null){
						writer.WritePropertyName("");
						writer.WriteValue(foreground.ToString());
					}
					var background = GetColumnStyleValue(column, TextElement.BackgroundProperty);
					if (background != null){
						writer.WritePropertyName("");
						writer.WriteValue(background.ToString());
					}
				}
				if (!string.IsNullOrEmpty(column.UnboundExpression)){
					writer.WritePropertyName("");
					writer.WriteValue(column.Header);
					writer.WritePropertyName("");
					writer.WriteValue(column.UnboundExpression);
					writer.WritePropertyName("");
					writer.WriteValue((object)column.UnboundType);
				}
				writer.WriteEndObject();
			}
			return stringWriter.ToString();
		}

		internal string SaveLayoutLocal() {
			string output;
			using (var stream = new MemoryStream())
			{
				// Cleared first so that a list left from an earlier call is never merged into this
				// layout.
				this.formatConditions = null;
				// Removes the matched columns from the live grid itself, not only from the saved
				// layout.
				this.Grid.Columns.RemoveAll(IsNonFilteredColumn);
				this.Grid.SaveLayoutToStream(stream);
				stream.Flush();
				// Rewinds the stream so the reader returns the whole saved layout.
				stream.Position = 0L;
				output = new StreamReader(stream).ReadToEnd();
				if (this.formatConditions != null && this.formatConditions.Any()){
					LayoutSettingsXml xml = new LayoutSettingsXml(output);
					var i = 0;
					// The counter i pairs conditions with XML entries by index, so differing
					// counts throw instead of misplacing icons.
					if(xml.Grid.FormatConditions.Count != this.formatConditions.Count) {
						throw new System.Exception("Number of xml format conditions is not equal to number of actual format conditions");
					}

					foreach (FormatConditionBase formatCondition in this.formatConditions) {
						if (formatCondition is ExpressionConditionBase exp && exp.Format.Icon != null){
							// Only a DrawingImage is saved as XAML; any other icon gives null and
							// leaves the entry unchanged.
							string iconName = exp.Format.Icon is DrawingImage drawingIcon ? XamlWriter.Save(drawingIcon) : null;
							if (!string.IsNullOrEmpty(iconName)){
								xml.Grid.FormatConditions[i].Format.Icon = iconName;
							}
						}
						else if (formatCondition is IconSetFormatCondition im){
							int j = 0;
							foreach(var item in im.Format.Elements) {
								// j walks the elements in step with StyleElements, so the third
								// element's icon goes to StyleElements[2].
								var itemIcon = item.Icon is DrawingImage itemDrawing ? XamlWriter.Save(itemDrawing) ?? string.Empty : string.Empty;

								if(!string.IsNullOrEmpty(itemIcon) && xml.Grid.FormatConditions[i].Format != null) {
									xml.Grid.FormatConditions[i].Format.StyleElements[j].Icon = itemIcon;
								}
								j++;
							}
						}

						i++;
					}

					// The raw text is replaced only when conditions were merged.
					output = xml.ToString();
				}
			}

			return output;
		}
	}
}
