/*
 * Extension methods over LINQ to XML that read attributes and child elements with fallbacks,
 * create missing nodes on demand, search depth-first and round-trip objects through XmlSerializer.
 * The ReadAttribute methods return an empty string or the caller's default instead of throwing for
 * missing or unparsable attributes. The GetOrCreate methods add to the element they are called on,
 * so later calls return the same node. TryParse and IsValidXml catch parse failures and report
 * them as null or false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Velrinex.Client.Common.Utils.Helpers
{
    public static class XmlHelpers
    {
        public static string ReadAttribute(this XElement obj, string attributeName)
        {
            var name = obj.Attribute(attributeName);
            if (name == null)
                return string.Empty;
            return name.Value.ToStringNullsafe();
        }

        //-----------------------------------------------------------------

        public static bool ReadAttributeBool(this XElement obj, string attributeName, bool defaultValue = false)
        {
            // Lowercasing makes the match case-insensitive; only on, 1 and true count as true, and
            // any other non-empty text, such as yes, yields false rather than the default.
            var str = ReadAttribute(obj, attributeName).ToLowerInvariant();
            // A present but empty attribute also falls back to the default, because ReadAttribute
            // returns an empty string both for that and for a missing attribute.
            if (string.IsNullOrEmpty(str))
                return defaultValue;
            if (str == "on" || str == "1" || str == "true")
                return true;
            return false;
        }

        //-----------------------------------------------------------------

        public static double ReadAttributeDouble(this XElement obj, string attributeName, double defaultValue)
        {
            var xattribute = obj.Attribute(attributeName);
            if (xattribute == null)
                return defaultValue;
            double result;
            // NumberStyles.Any with the invariant culture accepts signs, exponents and comma group
            // separators with a dot as decimal point, so "1,234.5" gives 1234.5.
            if (!double.TryParse(xattribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                return defaultValue;
            return result;
        }

        //-----------------------------------------------------------------

        public static float ReadAttributeFloat(this XElement obj, string attributeName, float defaultValue)
        {
            var xattribute = obj.Attribute(attributeName);
            if (xattribute == null)
                return defaultValue;
            float result;
            if (!float.TryParse(xattribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                return defaultValue;
            return result;
        }

        //-----------------------------------------------------------------

        public static int ReadAttributeInt(this XElement obj, string attributeName, int defaultValue)
        {
            var xattribute = obj.Attribute(attributeName);
            if (xattribute == null)
                return defaultValue;
            int result;
            // Unlike the double and float readers, this uses the current culture and integer
            // style, so "1,000" or "1.5" fall back to the default.
            if (!int.TryParse(xattribute.Value, out result))
                return defaultValue;
            return result;
        }

        public static XElement GetDeepElement(this XContainer item, Predicate<XElement> predicate)
        {
            // Depth-first pre-order: each element is tested before its descendants, a whole
            // subtree is searched before the next sibling, and the starting container itself is
            // never tested.
            foreach (var xElement in item.Elements())
            {
                if (predicate(xElement))
                    return xElement;
                var deepElement = GetDeepElement(xElement, predicate);
                if (deepElement != null)
                    return deepElement;
            }
            return null;
        }

        public static XElement ToXElement<T>(this T obj)
        {
            using (var memoryStream = new MemoryStream())
            {
                using (TextWriter textWriter = new StreamWriter(memoryStream))
                {
                    new XmlSerializer(typeof(T)).Serialize(textWriter, obj);
                    // Serializes into memory and reparses the bytes as UTF-8 text, so the returned
                    // element is new and not attached to any document.
                    return XElement.Parse(Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length));
                }
            }
        }

        public static T FromXElement<T>(this XElement xElement)
        {
            var serializer = new XmlSerializer(typeof(T));
            // The element's name and namespace must match the root XmlSerializer expects for T,
            // otherwise Deserialize throws InvalidOperationException.
            return (T)serializer.Deserialize(xElement.CreateReader());
        }

        public static bool Element(this XElement xElement, string name, bool defaultValue)
        {
            // The bool? conversion gives null only for a missing child; text that does not parse
            // as an XML boolean throws FormatException rather than returning the default.
            var nullable = (bool?)xElement.Element(name);
            if (nullable.HasValue)
                return nullable.GetValueOrDefault();
            return defaultValue;
        }

        public static string ParseString(this XElement xml, string xName = null)
        {
            // A null xName reads the element itself instead of a child.
            var xElement = xName == null ? xml : xml.Element(xName);
            if (xElement == null)
                return null;
            // IsEmpty is true only for a self-closing element such as <a/>; <a>  </a> is not empty
            // but trims to nothing and is caught below.
            if (xElement.IsEmpty)
                return null;
            // The string conversion concatenates all descendant text, so nested elements
            // contribute their text too.
            var s = ((string)xElement).Trim();
            if (!string.IsNullOrWhiteSpace(s))
                return s;
            return null;
        }

        public static XAttribute GetOrCreateAttribute(this XElement xml, string tagName)
        {
            var attribute = xml.Attribute(tagName);
            if (attribute == null)
            {
                // SetAttributeValue adds the attribute with an empty value, and the lookup is
                // repeated to return that new attribute object.
                xml.SetAttributeValue(tagName, string.Empty);
                attribute = xml.Attribute(tagName);
            }
            return attribute;
        }

        public static XElement GetOrCreateElement(this XElement xml, string tagName)
        {
            return GetOrCreateElement(xml, (XName)tagName);
        }

        public static XElement GetOrCreateElement(this XElement xml, XName tagName)
        {
            var xelement = xml.Element(tagName);
            if (xelement == null)
            {
                xml.Add(new XElement(tagName));
                xelement = xml.Element(tagName);
            }
            return xelement;
        }

        public static bool IsReallyEmpty(this XElement xml)
        {
            // A null element counts as empty, and so does one holding only text, such as <a>x</a>.
            return xml == null || !xml.HasElements && !xml.HasAttributes;
        }

        public static bool RemoveAttribute(this XElement xml, string attributeName)
        {
            var xattribute = xml.Attribute(attributeName);
            if (xattribute != null)
            {
                xattribute.Remove();
                return true;
            }
            return false;
        }

        public static bool IsValidXml(this string text, LoadOptions xElementLoadOptions = LoadOptions.None)
        {
            // Costs a full parse that is then discarded; null or malformed text gives false
            // because TryParse catches the exception.
            return TryParse(text, xElementLoadOptions) != null;
        }

        public static XElement TryParse(string text, LoadOptions loadOptions = LoadOptions.None)
        {
            XElement result = null;
            try
            {
                // Any exception, including one for null text, leaves result null.
                result = XElement.Parse(text, loadOptions);
            }
            catch (Exception) { }
            return result;
        }
    }
}
