/*
 * Wraps one property stored as a child element of an XML container, for PropertyWrapperBase. A
 * child is matched when its identifier attribute, which is "Name" unless set otherwise, equals the
 * property name. The match is cached until RemovePropertyWrapper clears it. Creating adds a
 * "Property" element that carries only that attribute. Values are read and written as the
 * element's text.
 */
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils.Helpers;
using System;
using System.Linq;
using System.Xml.Linq;
using static System.String;

namespace Velrinex.Client.Common.Parsing.PropertyWrappers {

    public class LayoutSettingsXmlProperty<TProperty> : PropertyWrapperBase<TProperty, XElement> {

        #region private fields

        private string _propertyIdentifierAttributeName;

        private XElement _propertyWrapper;

        #endregion private fields

        #region public properties

        /// <summary>
        /// These names can be set on each instance so other schemas can be used; changing them does
        /// not affect an element that is already cached.
        /// </summary>
        public string Property_TagName { get; set; } = "Property";
        public string Application_AttributeName { get; set; } = "Application";
        public string IsKey_AttributeName { get; set; } = "IsKey";
        public string IsNull_AttributeName { get; set; } = "IsNull";
        public string Name_AttributeName { get; set; } = "Name";
        public string Type_AttributeName { get; set; } = "Type";
        public string Value_AttributeName { get; set; } = "Value";
        public string Version_AttributeName { get; set; } = "Version";

        /// <summary>
        /// Falls back to Name_AttributeName while no override is set, and setting null restores
        /// that fallback.
        /// </summary>
        public string PropertyIdentifierAttributeName {
            get { return _propertyIdentifierAttributeName ?? Name_AttributeName; }
            set { _propertyIdentifierAttributeName = value; }
        }

        #endregion public properties

        #region ctor

        public LayoutSettingsXmlProperty(XElement xElementContainer, string propertyName, Func<XElement, TProperty> convert, TProperty defaultValue = default(TProperty))
            : base(xElementContainer, propertyName, convert, defaultValue) { }

        public LayoutSettingsXmlProperty(XElement xElementContainer, string propertyName, Func<object, TProperty> convert, TProperty defaultValue = default(TProperty))
            : base(xElementContainer, propertyName, convert, defaultValue) { }

        #endregion ctor

        #region Methods

        protected override bool ContainsProperty() => PropertyWrapper != null;

        /// <summary>
        /// Caches the first match; RemovePropertyWrapper clears the cache so the next access
        /// searches the container again.
        /// </summary>
        protected override XElement PropertyWrapper => (_propertyWrapper = _propertyWrapper ?? GetPropertyWrapper());

        /// <summary>
        /// Only direct children are searched, whatever their tag name, and the first element whose
        /// identifier attribute matches exactly is returned.
        /// </summary>
        private XElement GetPropertyWrapper() => WrapperContainer.Elements().FirstOrDefault(s => s.ReadAttribute(PropertyIdentifierAttributeName) == PropertyName);

        /// <summary>
        /// XElement.Value concatenates the text of all descendant text nodes.
        /// </summary>
        protected override object GetPropertyWrapperValue() => PropertyWrapper?.Value;

        public override void RemovePropertyWrapper() {
            PropertyWrapper?.Remove();
            _propertyWrapper = null;
        }

        /// <summary>
        /// No check is made for an existing match, so a second element with the same identifier is
        /// never returned, because the lookup takes the first.
        /// </summary>
        protected override void CreatePropertyWrapperImpl() {
            // Adds a new Property element in the container's namespace, marked by the identifier
            // attribute so that it is found by the lookup.
            WrapperContainer.Add(new XElement(WrapperContainer.Name.Namespace + Property_TagName, new XAttribute(PropertyIdentifierAttributeName, PropertyName)));
        }

        protected override void SetPropertyWrapperValueImpl(object value) {
            // The value is reduced to text first, so true becomes "True", 3.5 is formatted with
            // the current culture, and null becomes an empty string.
            value = value?.ToString() ?? Empty;

            if (PropertyWrapper == null) {
                var exceptionMessage = "Can't set property value, because property not exists.";
                throw Log.Error(this, exceptionMessage, new NullReferenceException(exceptionMessage), "cannot reference specified property wrapper.");
            }
            // Setting XElement.Value replaces all child content with a single text node.
            PropertyWrapper.Value = (string)value;
        }

        #endregion Methods

    }

}
