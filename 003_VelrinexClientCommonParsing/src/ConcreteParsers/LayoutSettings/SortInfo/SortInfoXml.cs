/*
 * Exposes a sort field name and a sort order stored on an XML element. Each value is wrapped in a
 * LayoutSettingsXmlProperty bound to the element the base class holds, and the public properties
 * only forward to those wrappers.
 */
using System.Xml.Linq;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.PropertyWrappers;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.SortInfo
{
    public class SortInfoXml : XElementContainerBase, ISortInfo
    {
        private readonly LayoutSettingsXmlProperty<string> _fieldName;
        private readonly LayoutSettingsXmlProperty<SortOrders> _sortOrder;

        public SortInfoXml(XElement rootXml) : base(rootXml)
        {
            // The enum wrapper passes SortOrders.None both to its converter and as a fourth
            // constructor argument. The string wrapper below gets no such argument and relies on
            // its converter alone.
            _sortOrder = new LayoutSettingsXmlProperty<SortOrders>(RootXml, RootXmlTokens.SortOrder, DefaultConverters.ConvertEnumSafe<SortOrders>(SortOrders.None), SortOrders.None);

            _fieldName = new LayoutSettingsXmlProperty<string>(RootXml, RootXmlTokens.FieldName, DefaultConverters.ConvertStringSafe());
        }

        public string FieldName
        {
            get => _fieldName.Value;
            set
            {
                _fieldName.Value = value;
            }
        }

        public SortOrders SortOrder
        {
            get => _sortOrder.Value;
            set
            {
                _sortOrder.Value = value;
            }
        }
    }
}
