/*
 * Maps the layout attributes of one XML layout element (header, size, alignment, identifier,
 * orientation, selected tab, view and child layout) onto typed read/write properties over the
 * element passed to the base constructor. Each typed property is backed by a wrapper that is
 * created on first access and then cached in its field, so every later read or write goes through
 * that same wrapper. Subclasses supply the tree walk through Enumerate and may change the
 * alignment defaults by overriding two virtual members. Child layout items are built by the
 * factory from CalcLayout, which picks a concrete subclass for each matching child element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout.Enums;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.PropertyWrappers;
using Velrinex.Client.Common.Parsing.Collections;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout.Base {
    public abstract class LayoutElementBaseXml:XElementContainerBase {
        #region Props
        /// <summary>
        /// Each field stays null until its matching property getter is first called, which creates
        /// the wrapper and stores it here.
        /// </summary>
        XElementProperty<string> _header;
        XElementProperty<int> _height;
        XElementProperty<HorizontalAlignments?> _horizontalAlignment;
        XElementProperty<string> _id;
        XElementProperty<Orientations> _orientation;
        XElementProperty<int> _selectedTabIndex;
        XElementProperty<VerticalAlignments?> _verticalAlignment;
        XElementProperty<GroupViews> _view;
        XElementProperty<int> _width;
        XElementProperty<XElementList<LayoutElementXml>> _layout;
        #endregion
        /// <summary>
        /// One constructor takes an already parsed element and the other takes raw XML text; both
        /// pass it on unchanged to the base class, which exposes the root as RootXml.
        /// </summary>
        public LayoutElementBaseXml(XElement rootXml) : base(rootXml) { }
        public LayoutElementBaseXml(string layoutSettingsXmlRawStr) : base(layoutSettingsXmlRawStr) { }
        /// <summary>
        /// Subclasses define which layout elements this call yields.
        /// </summary>
        public abstract IEnumerable<LayoutElementBaseXml> Enumerate();
#pragma warning disable IDE1006
        /// <summary>
        /// The ?? assignment builds the wrapper once, and SearchValueInAttributes is set on it as
        /// it is built.
        /// </summary>
        protected XElementProperty<string> HeaderProperty => _header ?? (_header = new XElementProperty<string>(RootXml, _._21(), "".ConvertStringSafe()) { SearchValueInAttributes = true });
        protected string Header { get { return HeaderProperty.Value; } set { HeaderProperty.Value = value; } }
        /// <summary>
        /// Height, SelectedTabIndex and Width all pass -1 both to the converter and as the last
        /// constructor argument.
        /// </summary>
        protected XElementProperty<int> HeightProperty => _height ?? (_height = new XElementProperty<int>(RootXml, _._22(), (-1).ConvertIntSafe(), -1) { SearchValueInAttributes = true });
        protected int Height { get { return HeightProperty.Value; } set { HeightProperty.Value = value; } }
        /// <summary>
        /// DefaultHorizontalAlignment is read only when this wrapper is first built, so the value a
        /// subclass override returns at that moment is the one the wrapper keeps.
        /// </summary>
        protected XElementProperty<HorizontalAlignments?> HorizontalAlignmentProperty => _horizontalAlignment ?? (_horizontalAlignment = new XElementProperty<HorizontalAlignments?>(RootXml, _._23(), DefaultHorizontalAlignment.ConvertNullableEnumSafe<HorizontalAlignments>(), DefaultHorizontalAlignment) { SearchValueInAttributes = true });
        protected HorizontalAlignments? HorizontalAlignment { get { return HorizontalAlignmentProperty.Value; } set { HorizontalAlignmentProperty.Value = value; } }
        protected XElementProperty<string> IDProperty => _id ?? (_id = new XElementProperty<string>(RootXml, _._24(), "".ConvertStringSafe()) { SearchValueInAttributes = true });
        protected string ID { get { return IDProperty.Value; } set { IDProperty.Value = value; } }
        protected XElementProperty<Orientations> OrientationProperty => _orientation ?? (_orientation = new XElementProperty<Orientations>(RootXml, _._25(), Orientations.Horizontal.ConvertEnumSafe<Orientations>(), Orientations.Horizontal) { SearchValueInAttributes = true });
        protected Orientations Orientation { get { return OrientationProperty.Value; } set { OrientationProperty.Value = value; } }
        protected XElementProperty<int> SelectedTabIndexProperty => _selectedTabIndex ?? (_selectedTabIndex = new XElementProperty<int>(RootXml, _._26(), (-1).ConvertIntSafe(), -1) { SearchValueInAttributes = true });
        protected int SelectedTabIndex { get { return SelectedTabIndexProperty.Value; } set { SelectedTabIndexProperty.Value = value; } }
        protected XElementProperty<VerticalAlignments?> VerticalAlignmentProperty => _verticalAlignment ?? (_verticalAlignment = new XElementProperty<VerticalAlignments?>(RootXml, _._27(), DefaultVerticalAlignment.ConvertNullableEnumSafe<VerticalAlignments>(), DefaultVerticalAlignment) { SearchValueInAttributes = true });
        protected VerticalAlignments? VerticalAlignment { get { return VerticalAlignmentProperty.Value; } set { VerticalAlignmentProperty.Value = value; } }
        protected XElementProperty<GroupViews> ViewProperty => _view ?? (_view = new XElementProperty<GroupViews>(RootXml, _._28(), GroupViews.Group.ConvertEnumSafe<GroupViews>(), GroupViews.Group) { SearchValueInAttributes = true });
        protected GroupViews View { get { return ViewProperty.Value; } set { ViewProperty.Value = value; } }
        protected XElementProperty<int> WidthProperty => _width ?? (_width = new XElementProperty<int>(RootXml, _._29(), (-1).ConvertIntSafe(), -1) { SearchValueInAttributes = true });
        protected int Width { get { return WidthProperty.Value; } set { WidthProperty.Value = value; } }
        /// <summary>
        /// Unlike the other wrappers, this one is given a null name and sets UseContainerAsWrapper,
        /// and it gets its value from the CalcLayout factory instead of a simple converter.
        /// </summary>
        protected XElementProperty<XElementList<LayoutElementXml>> LayoutProperty => _layout ?? (_layout = new XElementProperty<XElementList<LayoutElementXml>>(RootXml, null, CalcLayout(), null) { UseContainerAsWrapper = true });
        protected XElementList<LayoutElementXml> Layout { get { return LayoutProperty.Value; } set { LayoutProperty.Value = value; } }
        /// <summary>
        /// The factory keeps, in document order, only the child elements whose name matches one of
        /// the two names it checks. Children with the second name become LayoutGroupXml, and the
        /// others become LayoutElementXml. A null element gives an empty list that still wraps the
        /// null element.
        /// </summary>
        public static Func<XElement, XElementList<LayoutElementXml>> CalcLayout() => s => new XElementList<LayoutElementXml>(s, (s?.Elements() ?? Enumerable.Empty<XElement>()).Where(xml => xml.Name == _._30() || xml.Name == _._31()).Select(xml => xml.Name == _._31() ? xml.GetInstanceOf<LayoutGroupXml>() : xml.GetInstanceOf<LayoutElementXml>()).ToList());
#pragma warning restore IDE1006
        /// <summary>
        /// Both defaults are null here, so unless a subclass overrides them the alignment wrappers
        /// fall back to no alignment.
        /// </summary>
        protected virtual HorizontalAlignments? DefaultHorizontalAlignment => null;
        protected virtual VerticalAlignments? DefaultVerticalAlignment => null;
    }
}
