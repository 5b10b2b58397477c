/*
 * Wraps one named property of a Newtonsoft.Json JObject, passing the container, property name,
 * converter and default value on to PropertyWrapperBase. The JProperty is looked up by name on
 * first use and cached until RemovePropertyWrapper clears it. Creating a property adds it with an
 * empty object as its value. Setting a value replaces the JProperty's value with the token
 * serialized from the value.
 */
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing.Utils.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using static System.String;

namespace Velrinex.Client.Common.Parsing.PropertyWrappers {
    public class JsonElementProperty<TProperty> : PropertyWrapperBase<TProperty, JContainer> {

        #region private properties

        private JProperty PropertyNative { get; set; }

        private JProperty JsonPropertyWrapper => (JProperty)PropertyWrapper;

        #endregion private properties

        #region public properties

        /// <summary>
        /// The container passed to the constructor must be a JObject; any other JContainer, such as
        /// a JArray, makes this cast throw InvalidCastException on first use.
        /// </summary>
        public new JObject WrapperContainer => (JObject)base.WrapperContainer;

        /// <summary>
        /// The looked-up property is cached on first access, so a property added to or removed from
        /// the container later by other code is not seen by this instance; RemovePropertyWrapper
        /// clears the cache.
        /// </summary>
        protected override JContainer PropertyWrapper => PropertyNative = PropertyNative ?? GetPropertyWrapper();

        #endregion public properties

        #region ctor

        public JsonElementProperty(JContainer jsonContainer, string propertyName, Func<JContainer, TProperty> convert, TProperty defaultValue = default)
            : base(jsonContainer, propertyName, convert, defaultValue) { }

        public JsonElementProperty(JContainer jsonContainer, string propertyName, Func<object, TProperty> convert, TProperty defaultValue = default)
            : base(jsonContainer, propertyName, convert, defaultValue) { }

        #endregion ctor

        #region Methods

        protected override bool ContainsProperty() =>PropertyWrapper != null;

        /// <summary>
        /// JObject.Property returns null when no property has this name, so ContainsProperty is
        /// false and nothing is cached until the property exists.
        /// </summary>
        private JProperty GetPropertyWrapper() => WrapperContainer?.Property(PropertyName);

        protected override object GetPropertyWrapperValue() => JsonPropertyWrapper?.Value;

        /// <summary>
        /// Detaches the JProperty from its parent, then drops the cache so the next access searches
        /// the container again.
        /// </summary>
        public override void RemovePropertyWrapper() { PropertyWrapper?.Remove(); PropertyNative = null; }

        /// <summary>
        /// JToken.FromObject(new object()) yields an empty JObject, so a name "Layout" is added as
        /// "Layout": {}; JObject.Add throws if the name already exists.
        /// </summary>
        protected override void CreatePropertyWrapperImpl() => WrapperContainer.Add(PropertyName, JToken.FromObject(new object()));

        protected override void SetPropertyWrapperValueImpl(object value) {
            // The exception returned by Log.Error is the one thrown.
            if (JsonPropertyWrapper == null) {
                var exceptionMessage = "Can't set property value, because property not exists.";
                throw Log.Error(this, exceptionMessage, new NullReferenceException(exceptionMessage), "cannot reference specified property wrapper.");
            }
            // The whole value token is replaced, so 5 is stored as the integer 5 and a class
            // instance is stored as a nested object.
            JsonPropertyWrapper.Value = JToken.FromObject(value);
        }

        #endregion Methods

    }

}
