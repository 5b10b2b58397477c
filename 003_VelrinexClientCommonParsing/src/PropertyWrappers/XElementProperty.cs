/*
 * Binds a property wrapper to XML in one of three modes: a child element named PropertyName in the
 * container's namespace, an attribute named PropertyName on the container, or the container
 * element itself. Values are read from and written to the node's text as strings. The child
 * element found by a lookup is cached until it is removed.
 */
using System;
using System.Xml.Linq;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Helpers;

namespace Velrinex.Client.Common.Parsing.PropertyWrappers
{
    public class XElementProperty<TProperty> : PropertyWrapperBase<TProperty, XElement>
    {
        public XElementProperty(XElement xElementContainer, string propertyName, Func<XElement, TProperty> convert, TProperty defaultValue = default) : base(xElementContainer, propertyName, convert, defaultValue)
        {
        }
        public XElementProperty(XElement xElementContainer, string propertyName, Func<object, TProperty> convert, TProperty defaultValue = default) : base(xElementContainer, propertyName, convert, defaultValue)
        {

        }

        /// <summary>
        /// In attribute mode the wrapper node is the container, and the value lives in its
        /// attribute.
        /// </summary>
        private bool _searchValueInAttributes;
        public bool SearchValueInAttributes
        {
            get => _searchValueInAttributes;
            set => _searchValueInAttributes = value;
        }

        /// <summary>
        /// In container mode the container itself is the node, and it is neither created nor
        /// removed.
        /// </summary>
        private bool _useContainerAsWrapper;
        public bool UseContainerAsWrapper
        {
            get => _useContainerAsWrapper;
            set => _useContainerAsWrapper = value;
        }


        protected override bool ContainsProperty()
        {
            // In attribute mode PropertyWrapper is the container and always present, so existence
            // has to be judged by the attribute itself.
            if (SearchValueInAttributes)
            {
                return QueryElementAttribute() is not null;
            }
            else
            {
                return TryGetElement() is not null;
            }
        }

        private XElement _xElementProxy;
        protected override XElement PropertyWrapper
        {
            get
            {
                // Only a non-null lookup is cached. After CreatePropertyWrapperImpl adds the
                // child, the next access queries again and finds it.
                return _xElementProxy ??= TryGetElement();
            }
        }
        private XElement TryGetElement()
        {
            if (UseContainerAsWrapper)
            {
                return WrapperContainer;
            }

            if (SearchValueInAttributes)
            {
                return WrapperContainer;
            }

            // The child name takes the container's namespace, so a plain PropertyName still
            // matches children that share that namespace.
            return WrapperContainer.Element(WrapperContainer.Name.Namespace + PropertyName);
        }

        private XAttribute QueryElementAttribute()
        {
            // The attribute name carries no namespace, unlike the child element name.
            return WrapperContainer.Attribute(PropertyName);
        }

        protected override object GetPropertyWrapperValue()
        {
            if (SearchValueInAttributes)
            {
                XAttribute attribute = QueryElementAttribute();
                if (attribute is not null)
                {
                    return attribute.Value;
                }
            }
            else
            {
                XElement element = PropertyWrapper;
                if (element is not null)
                {
                    // For an element, Value is the concatenated text of the element and all its
                    // descendants.
                    return element.Value;
                }
            }

            return null;
        }


        public override void RemovePropertyWrapper()
        {
            if (UseContainerAsWrapper)
            {
                // Only a warning is logged, and the container stays in place.
                Log.Warn(this, "The wrapper container should usually not be removed.");

                return;
            }

            if (SearchValueInAttributes == false)
            {
                var element = PropertyWrapper;
                if (element is not null)
                {
                    element.Remove();
                    // The cache is cleared so later reads do not return the detached element.
                    _xElementProxy = null;
                }

                return;
            }

            var attribute = QueryElementAttribute();
            if (attribute is not null)
            {
                attribute.Remove();
            }
        }


        protected override void CreatePropertyWrapperImpl()
        {
            if (UseContainerAsWrapper)
            {
                return;
            }

            if (SearchValueInAttributes)
            {
                //create attribute on the element
                _ = XmlHelpers.GetOrCreateAttribute(WrapperContainer, PropertyName);
                return;
            }

            //create element as a child element of the element
            _ = XmlHelpers.GetOrCreateElement(WrapperContainer, WrapperContainer.Name.Namespace + PropertyName);
        }

        protected override void SetPropertyWrapperValueImpl(object value)
        {
            if (UseContainerAsWrapper)
            {
                throw new UnimplementedException(this, null);
            }

            // A null value is written as an empty string.
            var valueStr = value?.ToString() ?? string.Empty;

            if (SearchValueInAttributes)
            {
                XAttribute attribute = QueryElementAttribute();
                if (attribute is null)
                {
                    // The attribute is created on demand and then queried again, because the
                    // creation result is discarded.
                    CreatePropertyWrapper();
                    attribute = QueryElementAttribute();
                }

                if (attribute is not null)
                {
                    attribute.Value = valueStr;
                    return;
                }

                throw Log.Error(this, "Attribute not found.", new NullReferenceException("Attribute not found."));
            }
            else
            {
                // In element mode the child is expected to exist already, since the Value setter
                // creates the node before writing.
                if (PropertyWrapper is not null)
                {
                    PropertyWrapper.Value = valueStr;
                    return;
                }

                string message = "Element not found.";
                throw Log.Error(this, message, new NullReferenceException(message));
            }
        }
    }
}
