/*
 * Wraps one XML gradient stop element and exposes its color and offset as typed values. Both
 * values are read and written through property wrappers bound to the element, and each wrapper
 * uses a converter from the shared defaults.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.Brushes.GradientStop
{
    using System.Xml.Linq;
    using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
    using Velrinex.Client.Common.Parsing.Converters;
    using Velrinex.Client.Common.Parsing.Interfaces;
    using Velrinex.Client.Common.Parsing.PropertyWrappers;

    public class GradientStopXml : XElementContainerBase
    {
        private readonly XElementProperty<IParsedSolidColorBrush> colorProperty;
        private readonly XElementProperty<double> offsetProperty;

        public GradientStopXml(XElement rootXml) : base(rootXml)
        {
            // Both wrappers are bound to the same RootXml passed to this constructor, and both
            // have SearchValueInAttributes switched on.
            colorProperty = new XElementProperty<IParsedSolidColorBrush>(RootXml, "Color",
                DefaultConverters.ConvertSolidColorBrushSafe()) {SearchValueInAttributes = true};
            offsetProperty = new XElementProperty<double>(RootXml, "Offset", DefaultConverters.ConvertDoubleSafe(0.0))
                {SearchValueInAttributes = true};
        }

        public IParsedSolidColorBrush Color
        {
            // No value is cached in this class; each get and set goes through colorProperty.
            get => colorProperty.Value;
            set
            {
                colorProperty.Value = value;
            }
        }

        public double Offset
        {
            get => offsetProperty.Value;
            set
            {
                offsetProperty.Value = value;
            }
        }
    }
}
