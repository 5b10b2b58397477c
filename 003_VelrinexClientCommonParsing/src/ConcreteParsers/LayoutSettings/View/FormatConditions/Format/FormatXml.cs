/*
 * Maps one XML format element to typed properties: borders, fills, text colours, a three-point
 * colour range, font settings, an icon and a list of child format elements. The constructor builds
 * one LayoutSettingsXmlProperty per value, each bound to the base class's RootXml under its own
 * token with a converter matched to its type. Every public property only reads or writes the
 * matching wrapper's Value. Child elements are reached through Elements, whose converter from
 * XElementConverters yields FormatElementXml wrappers, so a tree of format data hangs off this one
 * element.
 */
using System.Xml.Linq;
using Velrinex.Client.Common.Parsing.Collections;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View.FormatConditions.Format.FormatElement;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.Interfaces;
using Velrinex.Client.Common.Parsing.PropertyWrappers;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View.FormatConditions.Format
{
    public class FormatXml : XElementContainerBase
    {
        /// <summary>
        /// Border, foreground, background and the three range colours all use the solid-colour
        /// brush type. Only _fill and _fillNegative take the wider IParsedBrush type.
        /// </summary>
        private readonly LayoutSettingsXmlProperty<IParsedSolidColorBrush> _borderBrush;
        private readonly LayoutSettingsXmlProperty<IParsedSolidColorBrush> _borderBrushNegative;
        private readonly LayoutSettingsXmlProperty<IParsedBrush> _fill;
        private readonly LayoutSettingsXmlProperty<IParsedBrush> _fillNegative;
        private readonly LayoutSettingsXmlProperty<IParsedSolidColorBrush> _foreground;
        private readonly LayoutSettingsXmlProperty<IParsedSolidColorBrush> _background;
        private readonly LayoutSettingsXmlProperty<IParsedSolidColorBrush> _colorMax;
        private readonly LayoutSettingsXmlProperty<IParsedSolidColorBrush> _colorMiddle;
        private readonly LayoutSettingsXmlProperty<IParsedSolidColorBrush> _colorMin;
        /// <summary>
        /// Typed list of child elements, each wrapped as FormatElementXml. Its converter comes from
        /// XElementConverters, not DefaultConverters.
        /// </summary>
        private readonly LayoutSettingsXmlProperty<XElementList<FormatElementXml>> _elements;
        private readonly LayoutSettingsXmlProperty<ElementThresholdTypes> _elementThresholdType;
        private readonly LayoutSettingsXmlProperty<string> _fontFamily;
        /// <summary>
        /// Nullable, so this property can report null instead of a number. It is paired with
        /// ConvertNullableIntSafe.
        /// </summary>
        private readonly LayoutSettingsXmlProperty<int?> _fontSize;
        private readonly LayoutSettingsXmlProperty<FontStyles> _fontStyle;
        private readonly LayoutSettingsXmlProperty<FontWeights> _fontWeight;
        private readonly LayoutSettingsXmlProperty<string> _icon;
        private readonly LayoutSettingsXmlProperty<TextDecorations> _textDecorations;

        public FormatXml(XElement rootXml) : base(rootXml)
        {
            _borderBrush = new LayoutSettingsXmlProperty<IParsedSolidColorBrush>(RootXml, RootXmlTokens.BorderBrush, DefaultConverters.ConvertSolidColorBrushSafe());

            _background = new LayoutSettingsXmlProperty<IParsedSolidColorBrush>(RootXml, RootXmlTokens.Background, DefaultConverters.ConvertSolidColorBrushSafe());

            _foreground = new LayoutSettingsXmlProperty<IParsedSolidColorBrush>(RootXml, RootXmlTokens.Foreground, DefaultConverters.ConvertSolidColorBrushSafe());

            _colorMax = new LayoutSettingsXmlProperty<IParsedSolidColorBrush>(RootXml, RootXmlTokens.ColorMax, DefaultConverters.ConvertSolidColorBrushSafe());

            _colorMin = new LayoutSettingsXmlProperty<IParsedSolidColorBrush>(RootXml, RootXmlTokens.ColorMin, DefaultConverters.ConvertSolidColorBrushSafe());

            // Every enum wrapper here follows this shape: None goes to the enum converter and
            // again as a fourth argument. The string, brush, int and list wrappers do not receive
            // a fourth argument.
            _elementThresholdType =
                new LayoutSettingsXmlProperty<ElementThresholdTypes>(RootXml, RootXmlTokens.ElementThresholdType,
                    DefaultConverters.ConvertEnumSafe<ElementThresholdTypes>(ElementThresholdTypes.None), ElementThresholdTypes.None);

            _icon = new LayoutSettingsXmlProperty<string>(RootXml, RootXmlTokens.Icon, DefaultConverters.ConvertStringSafe());

            _elements = new LayoutSettingsXmlProperty<XElementList<FormatElementXml>>(
                RootXml,
                RootXmlTokens.Elements,
                XElementConverters.GetListOfChildren<FormatElementXml>());

            _colorMiddle = new LayoutSettingsXmlProperty<IParsedSolidColorBrush>(RootXml, RootXmlTokens.ColorMiddle, DefaultConverters.ConvertSolidColorBrushSafe());

            _fontWeight = new LayoutSettingsXmlProperty<FontWeights>(RootXml, RootXmlTokens.FontWeight, DefaultConverters.ConvertEnumSafe<FontWeights>(FontWeights.None), FontWeights.None);

            _fontFamily = new LayoutSettingsXmlProperty<string>(RootXml, RootXmlTokens.FontFamily, DefaultConverters.ConvertStringSafe());

            // FontSize has no fourth argument even though it is the only nullable value. Its
            // conversion is left entirely to ConvertNullableIntSafe.
            _fontSize = new LayoutSettingsXmlProperty<int?>(RootXml, RootXmlTokens.FontSize, DefaultConverters.ConvertNullableIntSafe());

            _fontStyle = new LayoutSettingsXmlProperty<FontStyles>(RootXml, RootXmlTokens.FontStyle, DefaultConverters.ConvertEnumSafe<FontStyles>(FontStyles.None), FontStyles.None);

            // TextDecorations is the only value read with ConvertEnumFlagsSafe, with "," given as
            // its first argument, so one stored value can name several decorations. None is passed
            // to the converter and as the extra argument, as for the other enums.
            _textDecorations = new LayoutSettingsXmlProperty<TextDecorations>(RootXml, RootXmlTokens.TextDecorations, DefaultConverters.ConvertEnumFlagsSafe<TextDecorations>(",", TextDecorations.None), TextDecorations.None);

            _borderBrushNegative = new LayoutSettingsXmlProperty<IParsedSolidColorBrush>(RootXml,
                RootXmlTokens.BorderBrushNegative, DefaultConverters.ConvertSolidColorBrushSafe());

            // Fill and FillNegative are the only values converted with
            // ExtendedConverters.ConvertBrushSafe, which matches their IParsedBrush type instead
            // of the solid-colour brush used elsewhere.
            _fill = new LayoutSettingsXmlProperty<IParsedBrush>(RootXml, RootXmlTokens.Fill, ExtendedConverters.ConvertBrushSafe());

            _fillNegative = new LayoutSettingsXmlProperty<IParsedBrush>(RootXml, RootXmlTokens.FillNegative, ExtendedConverters.ConvertBrushSafe());
        }

        /// <summary>
        /// BorderBrush pairs with BorderBrushNegative, as Fill pairs with FillNegative. Each is a
        /// separate wrapper with its own token.
        /// </summary>
        public IParsedSolidColorBrush BorderBrush
        {
            get => _borderBrush.Value;
            set
            {
                _borderBrush.Value = value;
            }
        }

        public IParsedSolidColorBrush BorderBrushNegative
        {
            get => _borderBrushNegative.Value;
            set
            {
                _borderBrushNegative.Value = value;
            }
        }

        public IParsedBrush Fill
        {
            get => _fill.Value;
            set
            {
                _fill.Value = value;
            }
        }

        public IParsedBrush FillNegative
        {
            get => _fillNegative.Value;
            set
            {
                _fillNegative.Value = value;
            }
        }

        public IParsedSolidColorBrush Foreground
        {
            get => _foreground.Value;
            set
            {
                _foreground.Value = value;
            }
        }

        public IParsedSolidColorBrush Background
        {
            get => _background.Value;
            set
            {
                _background.Value = value;
            }
        }

        /// <summary>
        /// ColorMax, ColorMiddle and ColorMin are three independent solid-colour wrappers. Nothing
        /// here checks their order or that all three are set.
        /// </summary>
        public IParsedSolidColorBrush ColorMax
        {
            get => _colorMax.Value;
            set
            {
                _colorMax.Value = value;
            }
        }

        public IParsedSolidColorBrush ColorMiddle
        {
            get => _colorMiddle.Value;
            set
            {
                _colorMiddle.Value = value;
            }
        }

        public IParsedSolidColorBrush ColorMin
        {
            get => _colorMin.Value;
            set
            {
                _colorMin.Value = value;
            }
        }

        /// <summary>
        /// Assigning a new list goes through the same wrapper Value setter as the scalar
        /// properties.
        /// </summary>
        public XElementList<FormatElementXml> Elements
        {
            get => _elements.Value;
            set => _elements.Value = value;
        }

        public ElementThresholdTypes ElementThresholdType
        {
            get => _elementThresholdType.Value;
            set
            {
                _elementThresholdType.Value = value;
            }
        }

        public string FontFamily
        {
            get => _fontFamily.Value;
            set
            {
                _fontFamily.Value = value;
            }
        }

        /// <summary>
        /// Can return null, so callers need a null check before using it as a number.
        /// </summary>
        public int? FontSize
        {
            get => _fontSize.Value;
            set => _fontSize.Value = value;
        }

        public FontStyles FontStyle
        {
            get => _fontStyle.Value;
            set
            {
                _fontStyle.Value = value;
            }
        }

        public FontWeights FontWeight
        {
            get => _fontWeight.Value;
            set
            {
                _fontWeight.Value = value;
            }
        }

        public string Icon
        {
            get => _icon.Value;
            set
            {
                _icon.Value = value;
            }
        }

        /// <summary>
        /// Can hold a combination of flags, which are read and written through the flags converter
        /// set up in the constructor.
        /// </summary>
        public TextDecorations TextDecorations
        {
            get => _textDecorations.Value;
            set
            {
                _textDecorations.Value = value;
            }
        }
    }
}
