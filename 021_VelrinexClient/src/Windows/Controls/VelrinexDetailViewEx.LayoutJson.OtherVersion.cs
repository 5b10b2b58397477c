/*
 * Builds a compact, single-line JSON snapshot of the detail view's layout. The snapshot holds a
 * version number, the controls, the tabs, toolbar button visibility, optional text-box entries,
 * the text labels and the data extension identifiers. Control fields, other layout elements and
 * tabs are each turned into strings by helper methods and written as JSON string values, not as
 * nested objects. A reader therefore has to parse those parts a second time.
 */
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Common.ServerConnector;
using Newtonsoft.Json;
using Velrinex.Client.Windows.Controls.VelrinexGridSettings;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
	{
		/// <summary>
		/// setLinkSettings picks where the ToolTextBoxes entries come from: the Entries items that
		/// pass HasFilterResult, or else ViewModel.ToolButtons. onlyMainTab is only passed on to
		/// SerializeTabs.
		/// </summary>
		private string SerializeToJson(bool setLinkSettings = false, bool onlyMainTab = false)
		{
			StringWriter stringWriter = new StringWriter();
			// Disposing the JsonTextWriter also closes the StringWriter, but the text it has
			// buffered can still be read by the ToString call after the block.
			using(var jsonWriter = new JsonTextWriter(stringWriter))
			{
				jsonWriter.Formatting = Formatting.None;
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName("Version");
				jsonWriter.WriteValue(3);

				jsonWriter.WritePropertyName("Controls");
				jsonWriter.WriteStartArray();
				// Control fields are written first, then the layout elements that are not control
				// fields, so the array keeps that order.
				foreach (VelrinexControlField field in ActiveControls.Where(IsPresent).Where(IsFieldOfType))
				{
					jsonWriter.WriteValue(SerializeControlField(field));
				}
				foreach (UIElement element in LayoutElements.Where(IsNotControlField))
				{
					jsonWriter.WriteValue(SerializeElement(element));
				}

				jsonWriter.WriteEndArray();

				jsonWriter.WritePropertyName("Tabs");
				jsonWriter.WriteValue(SerializeTabs(onlyMainTab));

				jsonWriter.WritePropertyName("ToolButtons");
				jsonWriter.WriteStartArray();
				
				var boolConverter = new VisibilityToBoolConverter();
				foreach (ToolButtonViewModel button in ViewModel.Toolbar.ToolButtons)
				{
					jsonWriter.WriteStartObject();
					jsonWriter.WritePropertyName("Name");
					jsonWriter.WriteValue(button.Name);
					jsonWriter.WritePropertyName("Visibility");
					// Each button's Visibility is converted to a bool before writing, so the JSON
					// holds true or false rather than the enum name.
					jsonWriter.WriteValue(boolConverter.Convert(button.Visibility, typeof(bool), null, null));
					jsonWriter.WriteEndObject();
				}

				jsonWriter.WriteEndArray();

				if (setLinkSettings)
				{
					jsonWriter.WritePropertyName("ToolTextBoxes");
					jsonWriter.WriteStartArray();

					foreach (DesktopExtensionItem item in Entries.Where(HasFilterResult))
					{
						jsonWriter.WriteStartObject();
						jsonWriter.WritePropertyName("Name");
						jsonWriter.WriteValue(item.Extension.Uuid);
						jsonWriter.WritePropertyName("Visibility");
						jsonWriter.WriteValue(item.Visible);
						jsonWriter.WriteEndObject();
					}

					jsonWriter.WriteEndArray();
				}
				else if (ViewModel.ToolButtons != null)
				{
					jsonWriter.WritePropertyName("ToolTextBoxes");
					jsonWriter.WriteStartArray();

					foreach (ToolButtonViewModel button in ViewModel.ToolButtons)
					{
						jsonWriter.WriteStartObject();
						jsonWriter.WritePropertyName("Name");
						jsonWriter.WriteValue(button.Name);
						jsonWriter.WritePropertyName("Visibility");
						jsonWriter.WriteValue(boolConverter.Convert(button.Visibility, typeof(bool), null, null));
						jsonWriter.WriteEndObject();
					}

					jsonWriter.WriteEndArray();
				}

				jsonWriter.WritePropertyName("TextLabels");
				jsonWriter.WriteValue(TextLabels);

				jsonWriter.WritePropertyName("DataExtensions");
				jsonWriter.WriteStartArray();

				// Only each extension's Uuid is written, so the array is a plain list of
				// identifiers.
				foreach (DesktopExtensionViewModel ext in ViewModel.DesktopExtensions)
				{
					jsonWriter.WriteValue(ext.Uuid);
				}

				jsonWriter.WriteEndArray();

				jsonWriter.WriteEndObject();
			}
			return stringWriter.ToString();
		}
	}
}
