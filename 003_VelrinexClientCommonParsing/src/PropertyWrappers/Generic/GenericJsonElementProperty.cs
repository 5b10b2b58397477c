/*
 * Exposes one named JSON property as an untyped object value for the generic wrapper base, handing
 * the actual reading and writing to an inner JsonElementProperty<object> with a null default. The
 * first constructor converts the whole container through ParseObjValuesByWrapper and takes its
 * property type from the caller's function. The second converts only the raw value through
 * ParseObjValuesByValue and derives the type from that value.
 */
using System;
using Velrinex.Client.Common.Parsing.PropertyWrappers.Generic.Instruments;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Common.Parsing.PropertyWrappers.Generic
{
    public partial class GenericJsonElementProperty : GenericPropertyWrapperBase<JContainer>
    {
        public GenericJsonElementProperty(JContainer jsonElementContainer, string propertyName, Func<JContainer, GenericPropertyTypes> typeDeterminatorFunc) : base(typeDeterminatorFunc)
        {
            PropertyWrapper = new JsonElementProperty<object>(jsonElementContainer, propertyName, new Func<JContainer, object>(ParseObjValuesByWrapper), null);
        }

        /// <summary>
        /// The type is taken from the kind of the JSON value that is read.
        /// </summary>
        public GenericJsonElementProperty(JContainer jsonElementContainer, string propertyName) : base(DeterminePropertyType)
        {
            PropertyWrapper = new JsonElementProperty<object>(jsonElementContainer, propertyName, new Func<object, object>(ParseObjValuesByValue), null);
        }

        /// <summary>
        /// A JToken goes to the JToken overload and any other object goes to the object overload,
        /// so raw values typed only as object still get a type.
        /// </summary>
        private static GenericPropertyTypes DeterminePropertyType(object s)
        {
            if (s is JToken jToken)
                return GenericPropertyTypesHelpers.GetGenericPropertyType(jToken);
            else
                return GenericPropertyTypesHelpers.GetGenericPropertyType(s);
        }

        protected override object ExtractObjValue(JContainer jContainer)
        {
            // The container must be a JProperty, or the cast throws; the value of the property's
            // token is returned as a plain object.
            return ((JProperty)jContainer).Value.Value<object>();
        }
    }
}
