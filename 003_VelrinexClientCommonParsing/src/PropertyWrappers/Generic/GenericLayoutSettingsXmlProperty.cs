/*
 * Wraps a named layout-settings property of an XElement container as an untyped value. It builds a
 * LayoutSettingsXmlProperty<object> with the base class's wrapper-driven parser, which takes the
 * element's text and converts it to the type chosen by the supplied function.
 */
using System;
using System.Xml.Linq;
using Velrinex.Client.Common.Parsing.PropertyWrappers.Generic.Instruments;

namespace Velrinex.Client.Common.Parsing.PropertyWrappers.Generic
{
    public class GenericLayoutSettingsXmlProperty : GenericPropertyWrapperBase<XElement>
    {
        public GenericLayoutSettingsXmlProperty(XElement xElementContainer, string propertyName, Func<XElement, GenericPropertyTypes> typeDeterminatorFunc)
            : base(typeDeterminatorFunc)
        {
            PropertyWrapper = new LayoutSettingsXmlProperty<object>(xElementContainer, propertyName, ParseObjValuesByWrapper);
        }

        protected override object ExtractObjValue(XElement property)
        {
            return property.Value;
        }
    }
}
