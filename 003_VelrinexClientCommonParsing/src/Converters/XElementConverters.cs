/*
 * Converter functions for XML that wrap an element in a type T through its constructor, or wrap
 * each direct child element in T and collect the results into an XElementList.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Velrinex.Client.Common.Parsing.Collections;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;

namespace Velrinex.Client.Common.Parsing.Converters
{
    public static class XElementConverters
    {
        public static Func<XElement, XElementList<T>> GetListOfChildren<T>() where T : XElementContainerBase
        {
            return GetListOfChildren<T>;
        }

        private static XElementList<T> GetListOfChildren<T>(XElement xElement) where T : XElementContainerBase
        {
            // Every direct child is wrapped whatever its name, and a null element gives an empty
            // list that is still paired with null.
            var childList = (xElement?.Elements() ?? Enumerable.Empty<XElement>()).Select(GetInstanceOf<T>).ToList();
            return new XElementList<T>(xElement, childList);
        }

        public static Func<XElement, XElement> GetXElement()
        {
            return s => s;
        }

        public static Func<XElement, T> GetInstanceOf<T>()
        {
            return GetInstanceOf<T>;
        }

        public static T GetInstanceOf<T>(this XElement xElement)
        {
            return (T) Activator.CreateInstance(typeof(T), xElement);
        }
    }
}
