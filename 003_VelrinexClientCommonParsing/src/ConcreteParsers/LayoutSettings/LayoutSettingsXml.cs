using Velrinex.Client.Common.Parsing.Collections;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.Column;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.SortInfo;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View;
using Velrinex.Client.Common.Parsing.PropertyWrappers;
using Velrinex.Client.Common.Utils;
using System;
using System.Xml.Linq;


namespace Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings
{
    /// <summary>
    /// The root document storing the layout of grid control.
    /// <remarks>
    /// For System.Xml.Linq.XDocument Load(), see https://docs.microsoft.com/en-us/dotnet/standard/linq/save-documents-strings-streams
    /// For intro to LINQ to XML, see https://docs.microsoft.com/en-us/dotnet/standard/linq/linq-xml-overview
    /// By the nature of XML, the set methods, being the .Value setters at the end of the road, must be implemented as the JsonLayoutData classes.
    /// By the same reasonning, the get methods, being the .Value getters at the end of the road, must be implemented as the JsonLayoutData classes.
    /// </remarks>
    /// </summary>
    public class LayoutSettingsXml : XElementContainerBase
    {
        ///ctor
        public LayoutSettingsXml(String layoutSettingsXmlRawStr) : base(layoutSettingsXmlRawStr)
        {
            // To avoid "virtual" fun call in the ctor (https://resharper-support.jetbrains.com/hc/en-us/articles/360001912419)

            // To note, at the time this component is used, the content of its properties which are mandatory, 
            // including the grid's column  defs and the sort info, may not have been loaded. 
            // Hence, the advantage of this model in which, when accessed, the content is always consistent with
            // the root.

            RootXmlProperty = new LayoutSettingsXmlProperty<XElement>(RootXml, "Root", XElementConverters.GetXElement(), default(XElement));
            // Defaults to true when the element is absent or unreadable, unlike the other flags
            // here, which default to false.
            UseFieldNameForSerializationXmlProperty = new LayoutSettingsXmlProperty<Boolean>(GridControlXElement, "UseFieldNameForSerialization", DefaultConverters.ConvertBoolSafe(true), true);
            // Absent or unreadable group count reads as 0, meaning no visible group levels.
            GroupCountXmlProperty = new LayoutSettingsXmlProperty<Int32>(GridControlXElement, "GroupCount", DefaultConverters.ConvertIntSafe(0), default(Int32));
            // The sort and column lists are built from the element's children on access, so they
            // reflect whatever the grid element holds at that moment.
            SortInfoProperty = new LayoutSettingsXmlProperty<XElementList<SortInfoXml>>(GridControlXElement, "SortInfo", XElementConverters.GetListOfChildren<SortInfoXml>(), default(XElementList<SortInfoXml>));
            ColumnsProperty = new LayoutSettingsXmlProperty<XElementList<ColumnXml>>(GridControlXElement, "Columns", XElementConverters.GetListOfChildren<ColumnXml>(), default(XElementList<ColumnXml>));
            // View is wrapped as its own container over the "View" element, so its settings are
            // read through the same lazy model.
            ViewProperty = new LayoutSettingsXmlProperty<ViewXml>(GridControlXElement, "View", XElementConverters.GetInstanceOf<ViewXml>(), default(ViewXml));
            // just to identify all the not-so-clearly explained ones
            TotalSummaryProperty = new LayoutSettingsXmlProperty<Object>(GridControlXElement, nameof(TotalSummary), CalcTotalSummary, default(Object));
            // These properties take a converter that always throws, so reading them only fails
            // once a value is actually converted, not at construction.
            MRUFiltersProperty = new LayoutSettingsXmlProperty<Object>(GridControlXElement, nameof(MRUFilters), CalcMRUFilters, default(Object));
            GroupSummarySortInfoProperty = new LayoutSettingsXmlProperty<Object>(GridControlXElement, nameof(GroupSummarySortInfo), CalcGroupSummarySortInfo, default(Object));
            GroupSummaryProperty = new LayoutSettingsXmlProperty<Object>(GridControlXElement, nameof(GroupSummary), CalcGroupSummary, default(Object));
        }
        // The root
        // <Root>
        public XElement GridControlXElement
        {
            // Every other property is bound to this element, so replacing it through the setter
            // changes what all of them read and write.
            get => RootXmlProperty.Value;
            set
            {
                RootXmlProperty.Value = value;
            }
        }

        #region Props
        // <UseFieldNameForSerialization>True</UseFieldNameForSerialization>
        private readonly LayoutSettingsXmlProperty<XElement> RootXmlProperty;

        /// <summary>
        /// Bound to the grid element, not the raw root, like every property below it.
        /// </summary>
        private readonly LayoutSettingsXmlProperty<Boolean> UseFieldNameForSerializationXmlProperty;

        // <GroupCount>1</GroupCount>
        private readonly LayoutSettingsXmlProperty<Int32> GroupCountXmlProperty;

        // <SortInfo>
        private readonly LayoutSettingsXmlProperty<XElementList<SortInfoXml>> SortInfoProperty;

        // <Columns>
        private readonly LayoutSettingsXmlProperty<XElementList<ColumnXml>> ColumnsProperty;

        // <View>
        private readonly LayoutSettingsXmlProperty<ViewXml> ViewProperty;

        // <TotalSummary>
        private readonly LayoutSettingsXmlProperty<Object> TotalSummaryProperty;

        // <MRUFilters>
        private readonly LayoutSettingsXmlProperty<Object> MRUFiltersProperty;

        // <GroupSummarySortInfo>
        private readonly LayoutSettingsXmlProperty<Object> GroupSummarySortInfoProperty;

        // <GroupSummary>
        private readonly LayoutSettingsXmlProperty<Object> GroupSummaryProperty;

        /// <summary>
        /// True indicates that serializing to and deserializing from XML may use the column's "field name" instead of its unique identifier (its "index").
        /// </summary>
        public Boolean UseFieldNameForSerialization
        {
            get => UseFieldNameForSerializationXmlProperty.Value;
            set
            {
                UseFieldNameForSerializationXmlProperty.Value = value;
            }
        }

        /// <summary>
        /// Number of group levels that will be visible after restoring the grid layout
        /// </summary>
        public Int32 GroupCount
        {
            get => GroupCountXmlProperty.Value;
            set
            {
                // The count is written unchecked; it is not compared against the number of sort
                // entries or columns.
                GroupCountXmlProperty.Value = value;
            }
        }

        /// <summary>
        /// Sorting data for this layout
        /// </summary>
        public XElementList<SortInfoXml> SortInfo
        {
            get => SortInfoProperty.Value;
            // Assigning a list replaces the stored sort data as a whole rather than merging
            // entries.
            set => SortInfoProperty.Value = value;
        }

        /// <summary>
        /// Column metadata
        /// </summary>
        public XElementList<ColumnXml> Columns
        {
            get => ColumnsProperty.Value;
            // Replaces all column definitions at once; callers that edit one column should change
            // the list entry instead.
            set => ColumnsProperty.Value = value;
        }

        /// <summary>
        /// View settings of the grid
        /// 
        /// like &lt;View/&gt;
        /// </summary>
        public ViewXml View
        {
            get => ViewProperty.Value;
            set
            {
                ViewProperty.Value = value;
            }
        }

        /// <summary>
        /// Total summary settings (not implemented)
        /// </summary>
        public Object TotalSummary
        {
            get => TotalSummaryProperty.Value;
            set
            {
                TotalSummaryProperty.Value = value;
            }
        }
        /// <summary>
        /// Any conversion of a stored total summary throws, so the getter fails whenever there is a
        /// value to convert.
        /// </summary>
        private Object CalcTotalSummary(Object value) =>
            throw new UnimplementedException(this);


        /// <summary>
        /// Most recently used filters (not implemented)
        /// 
        /// like &lt;MRUFilters/&gt;
        /// </summary>
        public Object MRUFilters
        {
            get => MRUFiltersProperty.Value;
            set
            {
                MRUFiltersProperty.Value = value;
            }
        }

        /// <summary>
        /// Same as the total summary: converting MRU filters always throws.
        /// </summary>
        private Object CalcMRUFilters(Object value) =>
            throw new UnimplementedException(this);


        /// <summary>
        /// Group summary sort settings (not implemented)
        /// </summary>
        public Object GroupSummarySortInfo
        {
            get => GroupSummarySortInfoProperty.Value;
            set
            {
                GroupSummarySortInfoProperty.Value = value;
            }
        }

        /// <summary>
        /// Converting group summary sort settings always throws.
        /// </summary>
        private Object CalcGroupSummarySortInfo(Object value) =>
            throw new UnimplementedException(this);

        /// <summary>
        /// Group summary settings (not implemented)
        /// </summary>
        public Object GroupSummary
        {
            get => GroupSummaryProperty.Value;
            set
            {
                GroupSummaryProperty.Value = value;
            }
        }

        /// <summary>
        /// Converting group summary settings always throws.
        /// </summary>
        private Object CalcGroupSummary(Object value) =>
            throw new UnimplementedException(this);
        #endregion

    } // Class
} // NameSpace
