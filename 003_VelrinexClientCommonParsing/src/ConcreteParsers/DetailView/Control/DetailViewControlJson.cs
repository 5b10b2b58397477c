/*
 * Exposes one detail-view control, held as a JSON object, through typed properties for anchoring,
 * position and size, label and input-field styling, tab order, visibility, type and view. Each
 * public property reads and writes through a JsonElementProperty wrapper built over the base
 * class's Root for one lowercase key, with a converter and a default value. Wrappers are created
 * lazily on first access and cached in private fields, so a control object that is never queried
 * for a key never builds a wrapper for it. All wrappers share the same Root, the object given to
 * the constructor.
 */
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Enums;
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout.Enums;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.PropertyWrappers;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Control
{
    /// <summary>
    /// Typed view over one control's JObject that lets callers treat JSON keys as ordinary C#
    /// properties; the property names follow the JSON keys, with an underscore where the key has
    /// one.
    /// </summary>
    public class DetailViewControlJson : JsonElementContainerBase
    {
        /// <summary>
        /// Each backing field stays null until its protected wrapper property is first read, and
        /// from then on holds the one wrapper reused for that key; nothing here resets a field, so
        /// a wrapper lives as long as this object.
        /// </summary>
        private JsonElementProperty<bool> _anchorBottomProperty;
        private JsonElementProperty<bool> _anchorLeftProperty;
        private JsonElementProperty<bool> _anchorRightProperty;
        private JsonElementProperty<bool> _anchorTopProperty;
        private JsonElementProperty<string> _databaseObjectNameProperty;
        private JsonElementProperty<string> _designGuidProperty;
        private JsonElementProperty<string> _fieldnameProperty;
        private JsonElementProperty<string> _headerProperty;
        private JsonElementProperty<double> _heightProperty;
        private JsonElementProperty<string> _inputfieldBackgroundProperty;
        private JsonElementProperty<bool> _inputfieldFontBoldProperty;
        private JsonElementProperty<bool> _inputfieldFontItalicProperty;
        private JsonElementProperty<string> _inputfieldFontNameProperty;
        private JsonElementProperty<double> _inputfieldFontSizeProperty;
        private JsonElementProperty<string> _inputfieldForegroundProperty;
        private JsonElementProperty<bool> _inputfieldVisibleProperty;
        private JsonElementProperty<string> _labelBackgroundProperty;
        private JsonElementProperty<bool> _labelFontBoldProperty;
        private JsonElementProperty<bool> _labelFontItalicProperty;
        private JsonElementProperty<string> _labelFontNameProperty;
        private JsonElementProperty<double> _labelFontSizeProperty;
        private JsonElementProperty<string> _labelForegroundProperty;
        private JsonElementProperty<bool> _labelVisibleProperty;
        private JsonElementProperty<double> _labelWidthProperty;
        private JsonElementProperty<double> _leftProperty;
        private JsonElementProperty<double> _maxHeightProperty;
        private JsonElementProperty<double> _maxWidthProperty;
        private JsonElementProperty<double> _minHeightProperty;
        private JsonElementProperty<double> _minWidthProperty;
        private JsonElementProperty<string> _nameProperty;
        private JsonElementProperty<bool> _noTabStopProperty;
        private JsonElementProperty<int> _tabIndexProperty;
        private JsonElementProperty<bool> _tabStopProperty;
        private JsonElementProperty<double> _topProperty;
        /// <summary>
        /// The two enum wrappers are cached the same way as the others; only their converters
        /// differ, coming from the factory named for enum descriptions rather than a plain type
        /// conversion.
        /// </summary>
        private JsonElementProperty<DesignSettingsControlTypes> _typeProperty;
        private JsonElementProperty<GroupViews> _viewProperty;
        private JsonElementProperty<bool> _visibleProperty;
        private JsonElementProperty<double> _widthProperty;

        /// <summary>
        /// Is this container serialized?
        /// </summary>
        protected override bool IsContainerSerialized => true;

        /// <summary>
        /// Basic constructor
        /// </summary>
        public DetailViewControlJson(JObject jsonRepresentation)
            : base(jsonRepresentation)
        {
        }

        #region Base Properties

        /// <summary>
        /// Worked case: the first read of AnchorBottom finds _anchorBottomProperty null, so ??=
        /// builds a wrapper over Root for key "anchorbottom" with the converter from
        /// ConvertBoolSafe(false) and default false and stores it; a later read or write reuses
        /// that same wrapper. Every bool wrapper in this class passes the same value to the
        /// converter factory and as the fourth argument.
        /// </summary>
        protected JsonElementProperty<bool> AnchorBottomProperty => _anchorBottomProperty ??= new JsonElementProperty<bool>(Root, "anchorbottom", DefaultConverters.ConvertBoolSafe(false), false);
        /// <summary>
        /// The public property has no logic of its own: getter and setter both go straight to the
        /// wrapper's Value, so any conversion or defaulting happens inside the wrapper.
        /// </summary>
        public bool AnchorBottom { get => AnchorBottomProperty.Value; set { AnchorBottomProperty.Value = value; } }

        protected JsonElementProperty<bool> AnchorLeftProperty => _anchorLeftProperty ??= new JsonElementProperty<bool>(Root, "anchorleft", DefaultConverters.ConvertBoolSafe(false), false);
        public bool AnchorLeft { get => AnchorLeftProperty.Value; set { AnchorLeftProperty.Value = value; } }

        protected JsonElementProperty<bool> AnchorRightProperty => _anchorRightProperty ??= new JsonElementProperty<bool>(Root, "anchorright", DefaultConverters.ConvertBoolSafe(false), false);
        public bool AnchorRight { get => AnchorRightProperty.Value; set { AnchorRightProperty.Value = value; } }

        protected JsonElementProperty<bool> AnchorTopProperty => _anchorTopProperty ??= new JsonElementProperty<bool>(Root, "anchortop", DefaultConverters.ConvertBoolSafe(false), false);
        public bool AnchorTop { get => AnchorTopProperty.Value; set { AnchorTopProperty.Value = value; } }

        /// <summary>
        /// For every string key the converter factory receives an empty string while the wrapper's
        /// fourth argument is null, so the two defaults given for string keys are not the same
        /// value.
        /// </summary>
        protected JsonElementProperty<string> DatabaseObjectNameProperty => _databaseObjectNameProperty ??= new JsonElementProperty<string>(Root, "databaseobjectname", DefaultConverters.ConvertStringSafe(""), null);
        public string DatabaseObjectName { get => DatabaseObjectNameProperty.Value; set { DatabaseObjectNameProperty.Value = value; } }

        /// <summary>
        /// Stored and returned as a plain string; nothing in this class parses or checks it as a
        /// GUID.
        /// </summary>
        protected JsonElementProperty<string> DesignGuidProperty => _designGuidProperty ??= new JsonElementProperty<string>(Root, "designguid", DefaultConverters.ConvertStringSafe(""), null);
        public string DesignGuid { get => DesignGuidProperty.Value; set { DesignGuidProperty.Value = value; } }

        protected JsonElementProperty<string> FieldnameProperty => _fieldnameProperty ??= new JsonElementProperty<string>(Root, "fieldname", DefaultConverters.ConvertStringSafe(""), null);
        public string Fieldname { get => FieldnameProperty.Value; set { FieldnameProperty.Value = value; } }

        protected JsonElementProperty<string> HeaderProperty => _headerProperty ??= new JsonElementProperty<string>(Root, "header", DefaultConverters.ConvertStringSafe(""), null);
        public string Header { get => HeaderProperty.Value; set { HeaderProperty.Value = value; } }

        /// <summary>
        /// Numeric sizes and positions use -1 both for the converter factory and as the wrapper
        /// default, a value outside the range of real sizes and coordinates, so callers can test
        /// for it.
        /// </summary>
        protected JsonElementProperty<double> HeightProperty => _heightProperty ??= new JsonElementProperty<double>(Root, "height", DefaultConverters.ConvertDoubleSafe(-1), -1);
        public double Height { get => HeightProperty.Value; set { HeightProperty.Value = value; } }

        /// <summary>
        /// The input-field group (background, bold, italic, font name, font size, foreground,
        /// visible) mirrors the label group below key for key, with the prefix "inputfield_" in
        /// place of "label_".
        /// </summary>
        protected JsonElementProperty<string> Inputfield_BackgroundProperty => _inputfieldBackgroundProperty ??= new JsonElementProperty<string>(Root, "inputfield_background", DefaultConverters.ConvertStringSafe(""), null);
        public string Inputfield_Background { get => Inputfield_BackgroundProperty.Value; set { Inputfield_BackgroundProperty.Value = value; } }

        protected JsonElementProperty<bool> Inputfield_FontBoldProperty => _inputfieldFontBoldProperty ??= new JsonElementProperty<bool>(Root, "inputfield_fontbold", DefaultConverters.ConvertBoolSafe(false), false);
        public bool Inputfield_FontBold { get => Inputfield_FontBoldProperty.Value; set { Inputfield_FontBoldProperty.Value = value; } }

        protected JsonElementProperty<bool> Inputfield_FontItalicProperty => _inputfieldFontItalicProperty ??= new JsonElementProperty<bool>(Root, "inputfield_fontitalic", DefaultConverters.ConvertBoolSafe(false), false);
        public bool Inputfield_FontItalic { get => Inputfield_FontItalicProperty.Value; set { Inputfield_FontItalicProperty.Value = value; } }

        protected JsonElementProperty<string> Inputfield_FontNameProperty => _inputfieldFontNameProperty ??= new JsonElementProperty<string>(Root, "inputfield_fontname", DefaultConverters.ConvertStringSafe(""), null);
        public string Inputfield_FontName { get => Inputfield_FontNameProperty.Value; set { Inputfield_FontNameProperty.Value = value; } }

        /// <summary>
        /// The font size follows the numeric pattern with -1, unlike the bool font flags beside it,
        /// which default to false.
        /// </summary>
        protected JsonElementProperty<double> Inputfield_FontSizeProperty => _inputfieldFontSizeProperty ??= new JsonElementProperty<double>(Root, "inputfield_fontsize", DefaultConverters.ConvertDoubleSafe(-1), -1);
        public double Inputfield_FontSize { get => Inputfield_FontSizeProperty.Value; set { Inputfield_FontSizeProperty.Value = value; } }

        protected JsonElementProperty<string> Inputfield_ForegroundProperty => _inputfieldForegroundProperty ??= new JsonElementProperty<string>(Root, "inputfield_foreground", DefaultConverters.ConvertStringSafe(""), null);
        public string Inputfield_Foreground { get => Inputfield_ForegroundProperty.Value; set { Inputfield_ForegroundProperty.Value = value; } }

        /// <summary>
        /// Visibility keys default to true, not false, so a control whose JSON lacks
        /// "inputfield_visible" reports a visible input field.
        /// </summary>
        protected JsonElementProperty<bool> Inputfield_VisibleProperty => _inputfieldVisibleProperty ??= new JsonElementProperty<bool>(Root, "inputfield_visible", DefaultConverters.ConvertBoolSafe(true), true);
        public bool Inputfield_Visible { get => Inputfield_VisibleProperty.Value; set { Inputfield_VisibleProperty.Value = value; } }

        /// <summary>
        /// Colours are kept as raw strings; no parsing into a colour type happens here.
        /// </summary>
        protected JsonElementProperty<string> Label_BackgroundProperty => _labelBackgroundProperty ??= new JsonElementProperty<string>(Root, "label_background", DefaultConverters.ConvertStringSafe(""), null);
        public string Label_Background { get => Label_BackgroundProperty.Value; set { Label_BackgroundProperty.Value = value; } }

        protected JsonElementProperty<bool> Label_FontBoldProperty => _labelFontBoldProperty ??= new JsonElementProperty<bool>(Root, "label_fontbold", DefaultConverters.ConvertBoolSafe(false), false);
        public bool Label_FontBold { get => Label_FontBoldProperty.Value; set { Label_FontBoldProperty.Value = value; } }

        protected JsonElementProperty<bool> Label_FontItalicProperty => _labelFontItalicProperty ??= new JsonElementProperty<bool>(Root, "label_fontitalic", DefaultConverters.ConvertBoolSafe(false), false);
        public bool Label_FontItalic { get => Label_FontItalicProperty.Value; set { Label_FontItalicProperty.Value = value; } }

        protected JsonElementProperty<string> Label_FontNameProperty => _labelFontNameProperty ??= new JsonElementProperty<string>(Root, "label_fontname", DefaultConverters.ConvertStringSafe(""), null);
        public string Label_FontName { get => Label_FontNameProperty.Value; set { Label_FontNameProperty.Value = value; } }

        protected JsonElementProperty<double> Label_FontSizeProperty => _labelFontSizeProperty ??= new JsonElementProperty<double>(Root, "label_fontsize", DefaultConverters.ConvertDoubleSafe(-1), -1);
        public double Label_FontSize { get => Label_FontSizeProperty.Value; set { Label_FontSizeProperty.Value = value; } }

        protected JsonElementProperty<string> Label_ForegroundProperty => _labelForegroundProperty ??= new JsonElementProperty<string>(Root, "label_foreground", DefaultConverters.ConvertStringSafe(""), null);
        public string Label_Foreground { get => Label_ForegroundProperty.Value; set { Label_ForegroundProperty.Value = value; } }

        /// <summary>
        /// Like the input-field flag, the label flag defaults to true when the key is absent.
        /// </summary>
        protected JsonElementProperty<bool> Label_VisibleProperty => _labelVisibleProperty ??= new JsonElementProperty<bool>(Root, "label_visible", DefaultConverters.ConvertBoolSafe(true), true);
        public bool Label_Visible { get => Label_VisibleProperty.Value; set { Label_VisibleProperty.Value = value; } }

        /// <summary>
        /// Held apart from Width under its own key "labelwidth"; this class does not derive one
        /// from the other.
        /// </summary>
        protected JsonElementProperty<double> LabelWidthProperty => _labelWidthProperty ??= new JsonElementProperty<double>(Root, "labelwidth", DefaultConverters.ConvertDoubleSafe(-1), -1);
        public double LabelWidth { get => LabelWidthProperty.Value; set { LabelWidthProperty.Value = value; } }

        /// <summary>
        /// Left and Top together give the control's position and share the -1 default with the size
        /// keys, so an unplaced control reports (-1, -1).
        /// </summary>
        protected JsonElementProperty<double> LeftProperty => _leftProperty ??= new JsonElementProperty<double>(Root, "left", DefaultConverters.ConvertDoubleSafe(-1), -1);
        public double Left { get => LeftProperty.Value; set { LeftProperty.Value = value; } }

        /// <summary>
        /// The min and max limits are read independently of Width and Height; this class does not
        /// check that min is at most max or that a size falls between them.
        /// </summary>
        protected JsonElementProperty<double> MaxHeightProperty => _maxHeightProperty ??= new JsonElementProperty<double>(Root, "maxheight", DefaultConverters.ConvertDoubleSafe(-1), -1);
        public double MaxHeight { get => MaxHeightProperty.Value; set { MaxHeightProperty.Value = value; } }

        protected JsonElementProperty<double> MaxWidthProperty => _maxWidthProperty ??= new JsonElementProperty<double>(Root, "maxwidth", DefaultConverters.ConvertDoubleSafe(-1), -1);
        public double MaxWidth { get => MaxWidthProperty.Value; set { MaxWidthProperty.Value = value; } }

        protected JsonElementProperty<double> MinHeightProperty => _minHeightProperty ??= new JsonElementProperty<double>(Root, "minheight", DefaultConverters.ConvertDoubleSafe(-1), -1);
        public double MinHeight { get => MinHeightProperty.Value; set { MinHeightProperty.Value = value; } }

        protected JsonElementProperty<double> MinWidthProperty => _minWidthProperty ??= new JsonElementProperty<double>(Root, "minwidth", DefaultConverters.ConvertDoubleSafe(-1), -1);
        public double MinWidth { get => MinWidthProperty.Value; set { MinWidthProperty.Value = value; } }

        /// <summary>
        /// Read from key "name"; it is not tied to Fieldname or DatabaseObjectName, which have keys
        /// of their own.
        /// </summary>
        protected JsonElementProperty<string> NameProperty => _nameProperty ??= new JsonElementProperty<string>(Root, "name", DefaultConverters.ConvertStringSafe(""), null);
        public string Name { get => NameProperty.Value; set { NameProperty.Value = value; } }

        /// <summary>
        /// NoTabStop (default false) and TabStop (default true) live under separate keys and are
        /// never reconciled here, so JSON can set both to true and each property reports its own
        /// key.
        /// </summary>
        protected JsonElementProperty<bool> NoTabStopProperty => _noTabStopProperty ??= new JsonElementProperty<bool>(Root, "notabstop", DefaultConverters.ConvertBoolSafe(false), false);
        public bool NoTabStop { get => NoTabStopProperty.Value; set { NoTabStopProperty.Value = value; } }

        /// <summary>
        /// The only int property; it uses ConvertIntSafe with -1, matching the numeric pattern of
        /// the double keys.
        /// </summary>
        protected JsonElementProperty<int> TabIndexProperty => _tabIndexProperty ??= new JsonElementProperty<int>(Root, "tabindex", DefaultConverters.ConvertIntSafe(-1), -1);
        public int TabIndex { get => TabIndexProperty.Value; set { TabIndexProperty.Value = value; } }

        protected JsonElementProperty<bool> TabStopProperty => _tabStopProperty ??= new JsonElementProperty<bool>(Root, "tabstop", DefaultConverters.ConvertBoolSafe(true), true);
        public bool TabStop { get => TabStopProperty.Value; set { TabStopProperty.Value = value; } }

        protected JsonElementProperty<double> TopProperty => _topProperty ??= new JsonElementProperty<double>(Root, "top", DefaultConverters.ConvertDoubleSafe(-1), -1);
        public double Top { get => TopProperty.Value; set { TopProperty.Value = value; } }

        /// <summary>
        /// Type defaults to DesignSettingsControlTypes.None, which serves as both converter
        /// fallback and wrapper default.
        /// </summary>
        protected JsonElementProperty<DesignSettingsControlTypes> TypeProperty => _typeProperty ??= new JsonElementProperty<DesignSettingsControlTypes>(Root, "type", DefaultConverters.ConvertEnumDescriptionSafe(DesignSettingsControlTypes.None), DesignSettingsControlTypes.None);
        public DesignSettingsControlTypes Type { get => TypeProperty.Value; set { TypeProperty.Value = value; } }

        /// <summary>
        /// View defaults to GroupViews.Group rather than a "none" member, so a control without a
        /// "view" key reports the Group view.
        /// </summary>
        protected JsonElementProperty<GroupViews> ViewProperty => _viewProperty ??= new JsonElementProperty<GroupViews>(Root, "view", DefaultConverters.ConvertEnumDescriptionSafe(GroupViews.Group), GroupViews.Group);
        public GroupViews View { get => ViewProperty.Value; set { ViewProperty.Value = value; } }

        /// <summary>
        /// The control-level visibility flag is separate from the label and input-field visibility
        /// keys; this class does not combine the three.
        /// </summary>
        protected JsonElementProperty<bool> VisibleProperty => _visibleProperty ??= new JsonElementProperty<bool>(Root, "visible", DefaultConverters.ConvertBoolSafe(true), true);
        public bool Visible { get => VisibleProperty.Value; set { VisibleProperty.Value = value; } }

        /// <summary>
        /// Width closes the size keys and, like Height, defaults to -1.
        /// </summary>
        protected JsonElementProperty<double> WidthProperty => _widthProperty ??= new JsonElementProperty<double>(Root, "width", DefaultConverters.ConvertDoubleSafe(-1), -1);
        public double Width { get => WidthProperty.Value; set { WidthProperty.Value = value; } }
        
        #endregion
    }
}
