/*
 * Parses a pivot grid layout settings XML string once and exposes three parts of it as read-write
 * properties. Each part is backed by a LayoutSettingsXmlProperty wrapper that pairs a source
 * element, a name and a converter. The pivot grid control element and the column widths string are
 * taken from the root, and the format conditions from inside that control element. The getters and
 * setters only forward to each wrapper's Value.
 */
using System.Xml.Linq;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.Collections;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View.FormatConditions;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.PivotGridLayoutSettings
{
    public class PivotGridLayoutSettingsXml : XElementContainerBase
    {
        public string LayoutSettingsXmlRawStr { get; private set; }

        public PivotGridLayoutSettingsXml(string layoutSettingsXmlRawStr)
        {
            this.LayoutSettingsXmlRawStr = layoutSettingsXmlRawStr;
            // XElement.Parse throws on text that is not well-formed XML, so the constructor fails
            // instead of leaving RootXml unset.
            RootXml = XElement.Parse(this.LayoutSettingsXmlRawStr);

            _pivotGridControlXElement = new Velrinex.Client.Common.Parsing.PropertyWrappers.LayoutSettingsXmlProperty<XElement>(RootXml, "PivotGridControl", Velrinex.Client.Common.Parsing.Converters.XElementConverters.GetXElement());
            // This must follow the previous assignment, because PivotGridControlXElement reads
            // _pivotGridControlXElement, which is still null until then; swapping the two lines
            // would throw a NullReferenceException.
            _formatConditions = new Velrinex.Client.Common.Parsing.PropertyWrappers.LayoutSettingsXmlProperty<Velrinex.Client.Common.Parsing.Collections.XElementList<FormatConditionXml>>(PivotGridControlXElement, "FormatConditions", Velrinex.Client.Common.Parsing.Converters.XElementConverters.GetListOfChildren<FormatConditionXml>());
            // The column widths come from the root element, not the control element, and
            // ConvertStringSafe("") gives the wrapper an empty string as its fallback.
            _columnWidthsString = new Velrinex.Client.Common.Parsing.PropertyWrappers.LayoutSettingsXmlProperty<string>(RootXml, "ColumnWidthsString", Velrinex.Client.Common.Parsing.Converters.DefaultConverters.ConvertStringSafe(""));
        }

        private readonly Velrinex.Client.Common.Parsing.PropertyWrappers.LayoutSettingsXmlProperty<XElement> _pivotGridControlXElement;
        public XElement PivotGridControlXElement {
            get {
                return _pivotGridControlXElement.Value;
            }

            set {
                _pivotGridControlXElement.Value = value;
            }
        }

        private readonly Velrinex.Client.Common.Parsing.PropertyWrappers.LayoutSettingsXmlProperty<XElementList<FormatConditionXml>> _formatConditions;
        public XElementList<FormatConditionXml> FormatConditions {
            get {
                return _formatConditions.Value;
            }

            set {
                _formatConditions.Value = value;
            }
        }

        private readonly Velrinex.Client.Common.Parsing.PropertyWrappers.LayoutSettingsXmlProperty<string> _columnWidthsString;
        public string ColumnWidthsString {
            get {
                return _columnWidthsString.Value;
            }

            set {
                _columnWidthsString.Value = value;
            }
        }
    }
}
