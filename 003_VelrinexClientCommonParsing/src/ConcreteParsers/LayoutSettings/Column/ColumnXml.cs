/*
 * Maps one column element of saved layout settings onto typed properties, each backed by a
 * LayoutSettingsXmlProperty bound to RootXml under a fixed name. Seven wrappers are created in the
 * constructor, while Header, FontSize and MinWidth create theirs on first get or set. Every setter
 * writes through its wrapper and then raises OnPropertyChanged, and the parameterless constructor
 * starts from a fresh, empty Column element.
 */
using System.Xml.Linq;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.PropertyWrappers;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.Column
{
    public class ColumnXml : XElementContainerBase
    {
        /// <summary>
        /// Eager wrappers, set once in the constructor; the numeric ones pass the same fallback to
        /// both converter and wrapper, the string ones pass none.
        /// </summary>
        readonly LayoutSettingsXmlProperty<int> gridRow;
        readonly LayoutSettingsXmlProperty<string> groupInterval;
        readonly LayoutSettingsXmlProperty<string> name;
        readonly LayoutSettingsXmlProperty<string> fieldName;
        readonly LayoutSettingsXmlProperty<int> visibleIndex;
        readonly LayoutSettingsXmlProperty<int> width;
        readonly LayoutSettingsXmlProperty<int> actualWidth;
        
        /// <summary>
        /// All seven eager wrappers are bound to the same RootXml taken from the base.
        /// </summary>
        public ColumnXml(XElement rootXml) : base(rootXml)
        {
            // GridRow and VisibleIndex fall back to 0, so a column with no GridRow value reads as
            // row 0.
            gridRow = new LayoutSettingsXmlProperty<int>(RootXml, "GridRow", DefaultConverters.ConvertIntSafe(0), 0);
            name = new LayoutSettingsXmlProperty<string>(RootXml, "Name", DefaultConverters.ConvertStringSafe());
            fieldName = new LayoutSettingsXmlProperty<string>(RootXml, "FieldName", DefaultConverters.ConvertStringSafe());
            visibleIndex = new LayoutSettingsXmlProperty<int>(RootXml, "VisibleIndex", DefaultConverters.ConvertIntSafe(0), 0);
            // Width and ActualWidth use -1 rather than 0 as fallback, so a stored width of 0 stays
            // distinct from no width.
            width = new LayoutSettingsXmlProperty<int>(RootXml, "Width", DefaultConverters.ConvertIntSafe(-1), -1);
            actualWidth = new LayoutSettingsXmlProperty<int>(RootXml, "ActualWidth", DefaultConverters.ConvertIntSafe(-1), -1);
            groupInterval = new LayoutSettingsXmlProperty<string>(RootXml, "GroupInterval", DefaultConverters.ConvertStringSafe());
        }
        public int GridRow
        {
            get => gridRow.Value;
            set
            {
                gridRow.Value = value;
                // The change is raised only after the wrapper holds the new value, so a listener
                // reading GridRow sees it; the other setters keep the same order.
                OnPropertyChanged();
            }
        }

        public string GroupInterval
        {
            get => groupInterval.Value;
            set
            {
                groupInterval.Value = value;
                OnPropertyChanged();
            }
        }

        public string Name
        {
            get => name.Value;
            set
            {
                name.Value = value; 
                OnPropertyChanged();
            } 

        }

        public string FieldName
        {
            get => fieldName.Value;
            set
            {
                fieldName.Value = value;
                OnPropertyChanged();
            }
        }

        public int VisibleIndex
        {
            get => visibleIndex.Value;
            set
            {
                visibleIndex.Value = value;
                OnPropertyChanged();
            }
        }

        public int Width
        {
            get => width.Value;
            set
            {
                width.Value = value;
                OnPropertyChanged();
            }
        }

        public int ActualWidth
        {
            get => actualWidth.Value;
            set
            {
                actualWidth.Value = value; 
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A column element built in code, not read from a saved layout.
        /// </summary>
        public ColumnXml() : this(new XElement("Column"))
        {
        }

        /// <summary>
        /// Not readonly because they are bound lazily with ??= inside the accessors below rather
        /// than in the constructor.
        /// </summary>
        private LayoutSettingsXmlProperty<string> header;
        private LayoutSettingsXmlProperty<double> fontSize;
        private LayoutSettingsXmlProperty<int> minWidth;

        /// <summary>
        /// The column's header text.
        /// </summary>
        public string Header
        {
            // Getter and setter each build the wrapper with identical arguments if it is still
            // null, so whichever runs first binds it; a change to the name or converter must be
            // made in both places.
            get => (header ??= new LayoutSettingsXmlProperty<string>(RootXml, "Header", DefaultConverters.ConvertStringSafe())).Value;
            set
            {
                (header ??= new LayoutSettingsXmlProperty<string>(RootXml, "Header", DefaultConverters.ConvertStringSafe())).Value = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The font size of the column's cells; 0 when none is stored.
        /// </summary>
        public double FontSize
        {
            // 0 is passed to the converter and as the wrapper fallback, matching how the integer
            // properties pass their defaults.
            get => (fontSize ??= new LayoutSettingsXmlProperty<double>(RootXml, "FontSize", DefaultConverters.ConvertDoubleSafe(0), 0)).Value;
            set
            {
                (fontSize ??= new LayoutSettingsXmlProperty<double>(RootXml, "FontSize", DefaultConverters.ConvertDoubleSafe(0), 0)).Value = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The narrowest the column may be; -1 when none is stored, like Width.
        /// </summary>
        public int MinWidth
        {
            // Same lazy pattern as Header: keep the -1 in getter and setter in step, since
            // whichever accessor runs first fixes the fallback used from then on.
            get => (minWidth ??= new LayoutSettingsXmlProperty<int>(RootXml, "MinWidth", DefaultConverters.ConvertIntSafe(-1), -1)).Value;
            set
            {
                (minWidth ??= new LayoutSettingsXmlProperty<int>(RootXml, "MinWidth", DefaultConverters.ConvertIntSafe(-1), -1)).Value = value;
                OnPropertyChanged();
            }
        }
    }
}
