/*
 * Describes one field shown by a tile: its name, header, format string, horizontal alignment and
 * width. With opt-in serialization, only these five properties reach JSON, under short keys such
 * as N and W.
 */
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Newtonsoft.Json;
using System.Windows;

namespace Velrinex.Client.Controls.Dashboard.Models.Tiles
{
	[JsonObject(MemberSerialization = MemberSerialization.OptIn)]
	public class FieldModel : ModelBase
	{
		private string formatString;
		[JsonProperty("FS")]
		public string FormatString { get => formatString; set => formatString = value; }

		private string header;
		[JsonProperty("HDE")]
		public string Header { get => header; set => header = value; }

		private HorizontalAlignmentWrapper horizontalAlignment;
		[JsonProperty("HA")]
		public HorizontalAlignmentWrapper HorizontalAlignment { get => horizontalAlignment; set => horizontalAlignment = value; }

		private string name;
		[JsonProperty("N")]
		public string Name { get => name; set => name = value; }

		private double width;
		[JsonProperty("W")]
		public double Width { get => width; set => width = value; }

		public FieldModel() : base()
		{
			// This assignment needs an implicit conversion from the WPF enum to the wrapper, so
			// every new field starts left-aligned.
			HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
		}
	}
}
