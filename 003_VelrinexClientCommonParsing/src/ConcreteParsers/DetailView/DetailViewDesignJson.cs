/*
 * Wraps a detail-view design stored as a JSON string and exposes its Version number, its Controls
 * list and its LayoutSettings entry as typed properties read from Root. Version and Controls are
 * bound in the constructor, while the layout wrapper is only created when Layout is first read or
 * set. Setters write through the wrappers and then raise OnPropertyChanged.
 */
using System;
using Velrinex.Client.Common.Parsing.Collections;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Control;
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Layout;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.PropertyWrappers;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView
{
    public class DetailViewDesignJson : JsonElementContainerBase
    {
        private JsonElementProperty<int> version;
        private JsonElementProperty<JsonElementList<DetailViewControlJson>> controls;
        private JsonElementProperty<DetailViewLayoutSettingsXml> layout;

        public DetailViewDesignJson(string stringRepresentation) : base(stringRepresentation)
        {
            version = new JsonElementProperty<int>(Root, DetailViewDesignJson.C.Version, DefaultConverters.ConvertInt(), 0);
            controls = new JsonElementProperty<JsonElementList<DetailViewControlJson>>(Root, DetailViewDesignJson.C.Controls, JsonElementConverters.GetListOfChildren<DetailViewControlJson>());
        }

        /// <summary>
        /// Hides the base class's C with this type's JSON key names; the LayoutSettings key is not
        /// listed here but written inline in LayoutProperty.
        /// </summary>
        public new static class C
        {
            public const string Controls = "Controls";

            public const string Version = "Version";
        }

        public int Version
        {
            get => version.Value;
            set
            {
                version.Value = value;
                OnPropertyChanged();
            }
        }

        public JsonElementList<DetailViewControlJson> Controls => controls.Value;

        /// <summary>
        /// Cached in layout after first use. The converter takes the stored value's text: null,
        /// empty or whitespace-only text gives a null Layout, and any other text is handed to
        /// DetailViewLayoutSettingsXml to build the nested layout.
        /// </summary>
        protected JsonElementProperty<DetailViewLayoutSettingsXml> LayoutProperty => layout ?? (layout = new JsonElementProperty<DetailViewLayoutSettingsXml>(Root, "LayoutSettings", s =>
        {
            var raw = s?.ToString();
            return string.IsNullOrWhiteSpace(raw) ? null : new DetailViewLayoutSettingsXml(raw);
        }));

        public DetailViewLayoutSettingsXml Layout
        {
            get => LayoutProperty.Value;
            set
            {
                LayoutProperty.Value = value; 
                OnPropertyChanged();
            }
        }
    }
}
