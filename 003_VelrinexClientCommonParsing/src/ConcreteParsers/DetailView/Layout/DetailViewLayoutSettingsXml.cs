/*
 * Represents the root of a detail view's layout, built from the raw layout text that
 * DetailViewDesignJson carries. It reuses the base layout element, re-declares Orientation and
 * Layout as public pass-throughs, adds an AvailableItems list bound lazily under the element of
 * that name, and reports no default alignments.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using Velrinex.Client.Common.Parsing.Collections;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout.Base;
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout.Enums;
using Velrinex.Client.Common.Parsing.PropertyWrappers;
using Velrinex.Client.Common.Utils.Helpers;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout
{
    public class DetailViewLayoutSettingsXml : LayoutElementBaseXml
    {
        private XElementProperty<XElementList<LayoutElementXml>> availableItems;

        public DetailViewLayoutSettingsXml(string layoutSettingsXmlRawStr) : base(layoutSettingsXmlRawStr)
        {
        }

        new public Orientations Orientation
        {
            get => base.Orientation;
            set => base.Orientation = value;
        }

        new public XElementList<LayoutElementXml> Layout
        {
            get => base.Layout;
            set => base.Layout = value;
        }

        /// <summary>
        /// Created on first access and cached; CalcLayout() is passed as the wrapper's converter
        /// for the AvailableItems element.
        /// </summary>
        protected XElementProperty<XElementList<LayoutElementXml>> AvailableItemsProperty => availableItems ?? (availableItems = new XElementProperty<XElementList<LayoutElementXml>>(RootXml, "AvailableItems", CalcLayout()));

        public XElementList<LayoutElementXml> AvailableItems
        {
            get => AvailableItemsProperty.Value;
            set => AvailableItemsProperty.Value = value;
        }


        /// <summary>
        /// Null means the root supplies no alignment default of its own.
        /// </summary>
        protected override HorizontalAlignments? DefaultHorizontalAlignment => null;
        protected override VerticalAlignments? DefaultVerticalAlignment => null;

        /// <summary>
        /// Yields this root first, then each Layout entry's own enumeration in order;
        /// AvailableItems are not visited.
        /// </summary>
        public override IEnumerable<LayoutElementBaseXml> Enumerate() => this.Yield<LayoutElementBaseXml>().Concat(Layout.SelectMany(lex => lex.Enumerate()));
    }
}
