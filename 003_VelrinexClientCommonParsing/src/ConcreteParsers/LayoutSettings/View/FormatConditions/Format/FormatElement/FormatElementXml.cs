/*
 * Exposes one format element stored on an XML element: an icon string, a numeric threshold and how
 * that threshold is compared. Each value lives in a LayoutSettingsXmlProperty bound to the base
 * class's RootXml under its own token, with a converter matched to its type. The public properties
 * only get or set the wrapper's Value, so every read and write goes through the wrapper and its
 * converter rather than through a field of this class.
 */
using System.Xml.Linq;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.PropertyWrappers;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View.FormatConditions.Format.FormatElement
{
    public class FormatElementXml : XElementContainerBase
    {
        private readonly LayoutSettingsXmlProperty<string> _icon;
        private readonly LayoutSettingsXmlProperty<double> _threshold;
        private readonly LayoutSettingsXmlProperty<ThresholdComparisonTypes> _thresholdComparisonType;

        public FormatElementXml(XElement rootXml) : base(rootXml)
        {
            _icon = new LayoutSettingsXmlProperty<string>(RootXml, RootXmlTokens.Icon, DefaultConverters.ConvertStringSafe());

            _threshold = new LayoutSettingsXmlProperty<double>(RootXml, RootXmlTokens.Threshold, DefaultConverters.ConvertDoubleSafe());

            // Only the comparison type passes a fourth argument. That argument is
            // ThresholdComparisonTypes.None, the same value given to its enum converter. The icon
            // and threshold wrappers rely on their converters alone.
            _thresholdComparisonType = new LayoutSettingsXmlProperty<ThresholdComparisonTypes>(RootXml,
                RootXmlTokens.ThresholdComparisonType, DefaultConverters.ConvertEnumSafe<ThresholdComparisonTypes>(ThresholdComparisonTypes.None), ThresholdComparisonTypes.None);
        }

        public string Icon
        {
            get => _icon.Value;
            set
            {
                _icon.Value = value;
            }
        }

        public double Threshold
        {
            get => _threshold.Value;
            set
            {
                _threshold.Value = value;
            }
        }

        public ThresholdComparisonTypes ThresholdComparisonType
        {
            get => _thresholdComparisonType.Value;
            set
            {
                _thresholdComparisonType.Value = value;
            }
        }
    }
}
