using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Brushes;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ClientSettingsXml;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ClientSettingsXml.Settings;
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView;
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Enums;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.Column;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.SortInfo;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View.FormatConditions.Format;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns.Column;
using Velrinex.Client.Common.Parsing.Dependencies;
using Velrinex.Client.Common.Parsing.Interfaces;
using Xunit;

namespace Velrinex.Tests.Parsing
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the constructor's Init runs before every one.
    /// </summary>
    public class ParsingTests
    {
        // The program hands the parsers its brush factories; here a brush is its colour text.
        private sealed class Brush : IParsedSolidColorBrush, IParsedLinearGradientBrush
        {
            /// <summary>
            /// Assertions compare brushes by this text, through ToString.
            /// </summary>
            public string Text;
            public override string ToString() => Text;
        }

        public ParsingTests()
        {
            // The solid brush factory accepts only text starting with "#" and throws otherwise;
            // MalformedLayoutSettings relies on that throw. The gradient factory writes each stop
            // as colour@offset, joined by ";". Types are built through the constructor that
            // matches the given parameter types.
            ParsingHelpers.Init(
                s => s.StartsWith("#") ? new Brush { Text = s } : throw new FormatException(s),
                g => new Brush { Text = string.Join(";", g.GradientStops.Select(st => $"{st.Color}@{st.Offset}")) },
                (t, ps) => t.GetConstructor(ps));
        }

        [Fact]
        public void ClientSettingsFileGivesProfilesAndKeepsEdits()
        {
            // Profiles sit in a nested ClientSettings element inside the root element of the same
            // name.
            var path = Path.GetTempFileName();
            File.WriteAllText(path,
                "<ClientSettings><AutoLogin>true</AutoLogin><Selected>test</Selected>" +
                "<ClientSettings><Setting name=\"test\"><Server>srv</Server><Port>8080</Port><Username>anna</Username></Setting></ClientSettings>" +
                "<UsePasswordManager>True</UsePasswordManager>" +
                "<PasswordManagerExceptions><Exception><Username>bob</Username><Server>srv</Server></Exception></PasswordManagerExceptions>" +
                "</ClientSettings>");

            var settings = new ClientSettingsXml(path);
            var profile = settings.ClientSettings.Single();

            Assert.True(settings.AutoLogin);
            Assert.Equal("test", settings.Selected);
            // Port is read as the number 8080, and the name attribute becomes SettingsName.
            Assert.Equal(("test", "srv", 8080, "anna"), (profile.SettingsName, profile.Server, profile.Port, profile.Username));
            Assert.True(settings.UsePasswordManager);
            Assert.Equal("bob", settings.PasswordManagerExceptions.Single().Username);

            // The default profile is named "default", and Serialize writes profiles in list order,
            // so it follows "test".
            settings.ClientSettings.Add(SettingXmlHelpers.CreateDefaultInstance());
            settings.Selected = "default";

            var reread = XElement.Parse(settings.Serialize());
            Assert.Equal("default", reread.Element("Selected").Value);
            Assert.Equal(new[] { "test", "default" }, reread.Element("ClientSettings").Elements("Setting").Select(e => (string)e.Attribute("name")));
            File.Delete(path);
        }

        [Fact]
        public void UnreadableClientSettingsFileGivesEmptySettings()
        {
            var path = Path.GetTempFileName();
            // Truncated XML does not throw here: the settings come back empty, with AutoLogin
            // false, no Selected and no profiles.
            File.WriteAllText(path, "<ClientSettings><AutoLogin>");

            var settings = new ClientSettingsXml(path);

            Assert.False(settings.AutoLogin);
            Assert.Null(settings.Selected);
            Assert.Empty(settings.ClientSettings);
            File.Delete(path);
        }

        /// <summary>
        /// {0} is filled in with string.Format, so the template must hold no other braces.
        /// </summary>
        private const string Layout =
            "<Layout><Property Name=\"Root\">" +
            "<Property Name=\"GroupCount\">1</Property>" +
            "<Property Name=\"Columns\"><Property Name=\"Item1\"><Property Name=\"FieldName\">Amount</Property><Property Name=\"Width\">120</Property></Property></Property>" +
            "<Property Name=\"SortInfo\"><Property Name=\"Item1\"><Property Name=\"FieldName\">Amount</Property><Property Name=\"SortOrder\">Descending</Property></Property></Property>" +
            "<Property Name=\"View\"><Property Name=\"FormatConditions\"><Property Name=\"Item1\">" +
            "<Property Name=\"FieldName\">Amount</Property><Property Name=\"ValueRule\">Greater</Property>" +
            "<Property Name=\"Value1\" Type=\"System.Decimal\">100.5</Property>" +
            "<Property Name=\"Format\"><Property Name=\"Background\">{0}</Property><Property Name=\"TextDecorations\">Underline, Strikethrough</Property><Property Name=\"FontSize\">12</Property></Property>" +
            "</Property></Property></Property>" +
            "</Property></Layout>";

        [Fact]
        public void LayoutSettingsGiveColumnsSortingAndFormatCondition()
        {
            // "#FFFF0000" starts with "#", so the brush factory accepts it.
            var layout = new LayoutSettingsXml(string.Format(Layout, "#FFFF0000"));
            var condition = layout.View.FormatConditions.Single();

            Assert.Equal(1, layout.GroupCount);
            Assert.True(layout.UseFieldNameForSerialization);
            Assert.Equal(("Amount", 120), (layout.Columns.Single().FieldName, layout.Columns.Single().Width));
            Assert.Equal(SortOrders.Descending, layout.SortInfo.Single().SortOrder);
            Assert.Equal("Amount", condition.FieldName);
            // The Type attribute makes Value1 a decimal: 100.5m.
            Assert.Equal(100.5m, condition.Value1);
            Assert.Equal("#FFFF0000", condition.Format.Background.ToString());
            // The comma-separated text "Underline, Strikethrough" gives both flags.
            Assert.Equal(TextDecorations.Underline | TextDecorations.Strikethrough, condition.Format.TextDecorations);
            Assert.Equal(12, condition.Format.FontSize);

            // Setting a property writes it into the XML at once, so the next SerializeFast shows
            // it.
            layout.Columns.Single().Width = 80;
            Assert.Contains("<Property Name=\"Width\">80</Property>", layout.SerializeFast());

            // A column set by index replaces the old one in the XML.
            layout.Columns[0] = new ColumnXml(XElement.Parse("<Property Name=\"Item1\"><Property Name=\"FieldName\">Note</Property></Property>"));
            Assert.Contains("<Property Name=\"FieldName\">Note</Property>", layout.SerializeFast());
            // The Width of the replaced column goes with it.
            Assert.DoesNotContain("<Property Name=\"Width\">80</Property>", layout.SerializeFast());

            // An emptied list keeps its element's name.
            layout.SortInfo.Clear();
            // The emptied list is written as a self-closing element.
            Assert.Contains("<Property Name=\"SortInfo\" />", layout.SerializeFast());

            // A format value added beside others leaves them in place.
            condition.Format.FontFamily = "Arial";
            Assert.Contains("<Property Name=\"Background\">#FFFF0000</Property><Property Name=\"TextDecorations\">", layout.SerializeFast());
            Assert.Contains("<Property Name=\"FontFamily\">Arial</Property>", layout.SerializeFast());
        }

        [Fact]
        public void MalformedLayoutSettings()
        {
            // A colour the brush factory refuses reads as no brush.
            var layout = new LayoutSettingsXml(string.Format(Layout, "red-ish"));
            Assert.Null(layout.View.FormatConditions.Single().Format.Background);

            // Unlike ClientSettingsXml, truncated layout XML throws from the constructor.
            Assert.Throws<XmlException>(() => new LayoutSettingsXml("<Layout><Property Name=\"Root\">"));
        }

        [Fact]
        public void GradientBrushTextGivesItsStops()
        {
            var xml = "<LinearGradientBrush><GradientStop Color=\"#FF000000\" Offset=\"0\" /><GradientStop Color=\"#FFFFFFFF\" Offset=\"1\" /></LinearGradientBrush>";
            // The gradient text is the prefix followed by the Base64 of the brush XML in UTF-8.
            var text = LinearGradientBrushXml.DxBrushPrefix + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(xml));

            var format = new FormatXml(new XElement("Format", new XElement("Property", new XAttribute("Name", "Fill"), text)));

            // Two stops, black at 0 and white at 1, give "#FF000000@0;#FFFFFFFF@1".
            Assert.Equal("#FF000000@0;#FFFFFFFF@1", format.Fill.ToString());
        }

        /// <summary>
        /// A null Width or OrderPosition reads as null. sortDirection 1 reads as Ascending. The
        /// "font#" prefix is stripped from the font name. LayoutSettings is layout XML held as a
        /// JSON string.
        /// </summary>
        private const string ListDesign = @"{
            ""Columns"": [ { ""Name"": ""Amount"", ""HeaderText"": ""Sum"", ""Width"": 80.5, ""OrderPosition"": 2, ""IsVisible"": true },
                           { ""Name"": ""Note"", ""Width"": null, ""OrderPosition"": null } ],
            ""SortColumns"": [ { ""fieldName"": ""Amount"", ""sortDirection"": 1 } ],
            ""Variables"": [ { ""Name"": ""limit"", ""Value"": 5 } ],
            ""TableFontFamily"": ""font#Arial"",
            ""TableForeground"": ""#FF112233"",
            ""LayoutSettings"": ""<Layout><Property Name=\""Root\""><Property Name=\""GroupCount\"">2</Property></Property></Layout>""
        }";

        [Fact]
        public void ListDesignGivesColumnsSortingVariablesAndLayout()
        {
            var design = new ListDesignJson(ListDesign);
            var amount = design.Columns[0];
            var note = design.Columns[1];

            // OrderPosition is unsigned, hence 2u.
            Assert.Equal(("Amount", "Sum", 80.5, 2u, true), (amount.Name, amount.HeaderText, amount.Width, amount.OrderPosition, amount.IsVisible));
            Assert.Null(note.Width);
            Assert.Null(note.OrderPosition);
            Assert.Equal(("Amount", SortOrders.Ascending), (design.SortColumns.Single().Field, design.SortColumns.Single().SortDirection));
            // Json.NET reads a JSON integer as a long, hence 5L.
            Assert.Equal(5L, design.Variables.Single().Value);
            Assert.Equal("Arial", design.TableFontFamily);
            Assert.Equal("#FF112233", design.TableForeground.ToString());
            Assert.Equal(2, design.LayoutSettings.GroupCount);
            // A missing ObjectDesktopExtensions list reads as empty, not null.
            Assert.Empty(design.ObjectDesktopExtensions);

            // The copy is independent, so changing its width leaves the original at 80.5.
            var copy = design.DeepCopy(design);
            copy.Columns[0].Width = 99;
            Assert.Equal(80.5, design.Columns[0].Width);
            // The width is a double and is written with its fraction: 99 gives "99.0".
            Assert.Contains("\"Width\":99.0", copy.SerializeFast());

            // A column set by index replaces the old one in the JSON too.
            design.Columns[1] = new ColumnJson(JObject.Parse(@"{ ""Name"": ""Total"" }"));
            // The new column ends the array, and the old "Note" column is gone from the JSON.
            Assert.Contains("{\"Name\":\"Total\"}]", design.SerializeFast());
            Assert.DoesNotContain("Note", design.SerializeFast());
        }

        [Fact]
        public void MalformedListDesign()
        {
            var design = new ListDesignJson(@"{ ""Columns"": [ { ""Width"": ""wide"" } ], ""TableFontFamily"": ""Arial"" }");

            // A width that is not a number reads as 0, and a font name without the "font#" prefix
            // reads as empty.
            Assert.Equal(0d, design.Columns.Single().Width);
            Assert.Equal("", design.TableFontFamily);
            // Truncated JSON throws a subtype of JsonException, hence ThrowsAny.
            Assert.ThrowsAny<JsonException>(() => new ListDesignJson("{ \"Columns\": [ "));
        }

        [Fact]
        public void DetailViewDesignGivesItsControls()
        {
            // The type code "ECF" stands for a Velrinex control field.
            var design = new DetailViewDesignJson(@"{ ""Version"": 3, ""Controls"": [
                { ""type"": ""ECF"", ""fieldname"": ""Customer"", ""left"": 10, ""top"": 20.5, ""tabstop"": false } ] }");
            var control = design.Controls.Single();
            string changed = null;
            design.PropertyChanged += (s, e) => changed = e.PropertyName;

            Assert.Equal(3, design.Version);
            Assert.Equal(DesignSettingsControlTypes.VelrinexControlField, control.Type);
            Assert.Equal(("Customer", 10d, 20.5, false), (control.Fieldname, control.Left, control.Top, control.TabStop));
            // A missing height reads as -1, and a missing visible flag reads as true.
            Assert.Equal((-1d, true), (control.Height, control.Visible));
            Assert.Null(design.Layout);

            // Setting Version raises PropertyChanged with its name and writes the new value into
            // the JSON.
            design.Version = 4;
            Assert.Equal("Version", changed);
            Assert.Contains("\"Version\":4", design.SerializeFast());
        }

        [Fact]
        public void MalformedDetailViewDesign()
        {
            var design = new DetailViewDesignJson(@"{ ""Version"": ""three"", ""Controls"": [ { ""type"": ""Slider"", ""width"": ""wide"" } ] }");
            var control = design.Controls.Single();

            // A version that is not a number reads as 0.
            Assert.Equal(0, design.Version);
            // An unknown type reads as None.
            Assert.Equal(DesignSettingsControlTypes.None, control.Type);
            // A width that is not a number reads as -1, the same as a missing one. This differs
            // from a list design column, where it reads as 0.
            Assert.Equal(-1d, control.Width);
        }
    }
}
