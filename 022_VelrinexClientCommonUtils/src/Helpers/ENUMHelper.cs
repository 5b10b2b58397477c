using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Common.Logging;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils.Attributes;

namespace Velrinex.Client.Common.Utils.Helpers
{
    public static class EnumDescription<TEnum>
        where TEnum : struct
    {
        /// <summary>
        /// Built lazily once per enum type. The first read throws if two values share a
        /// description, and concurrent first reads may each build a copy.
        /// </summary>
        private static Dictionary<string, TEnum> m_AllValues;

        public static Dictionary<string, TEnum> AllValues
        {
            get { return m_AllValues ?? (m_AllValues = GetAllDescriptionValuesInternal()); }
        }

        private static Dictionary<string, TEnum> GetAllDescriptionValuesInternal()
        {
            // Keyed by description text, so lookup goes from display text back to the value.
            // Localized text is taken at build time and not refreshed if the culture changes.
            return EnumHelpers.GetAllValues<TEnum>().ToDictionary(e => ((Enum)(object)e).ToDescriptionString(), e => e);
        }
    }

    public static class EnumHelpers
    {
        private static readonly Type logSource = typeof(EnumHelpers);

        public static TEnum[] GetAllValues<TEnum>()
            where TEnum : struct
        {
            return (TEnum[])Enum.GetValues(typeof(TEnum));
        }

        public static Dictionary<string, TEnum> GetAllDescriptionValues<TEnum>()
            where TEnum : struct
        {
            return EnumDescription<TEnum>.AllValues;
        }

        /// <summary>
        /// Return the Description for the given Enumeration.
        /// </summary>
        /// <param name="enumerationValue">The Enumeration to check.</param>
        public static string GetDescription(this Enum enumerationValue)
        {
            //Get the Type of the Enumeration.
            var type = enumerationValue.GetType();

            //Gets the members for the particular Enumeration value.
            var memberInfo = type.GetMember(enumerationValue.ToString());

            // A value with no named member, such as an undefined number or a combination of flags,
            // has no attributes and is shown as its numeric or flag text.
            if (memberInfo == null || memberInfo.Length == 0)
            {
                return enumerationValue.ToString();
            }

            //Search for a localizedDescription Attribute in the Attributes Collection
            object[] localizedAttributes = memberInfo[0].GetCustomAttributes(typeof(LocalizedDescriptionAttribute), false);
            // The localized attribute takes precedence over a plain description on the same
            // member.
            LocalizedDescriptionAttribute localizedDescriptionAttribute = (LocalizedDescriptionAttribute)localizedAttributes?.FirstOrDefault();

            if (localizedDescriptionAttribute != null)
            {
                string localizedAttribute = localizedDescriptionAttribute.ResourceKey;
                var localizedText = localizedDescriptionAttribute.ResourceManager.GetString(localizedAttribute);

                //If the resource has no text, the resource key is returned
                if (localizedText == null)
                {
                    // The message text asks for a missing resource text to be added to the
                    // project's enum texts.
                    Log.Warn(logSource, "description not found for enum", new ForDataException(new { enumtype = enumerationValue.GetType().ToString(), name = enumerationValue.ToString(), localizedName = localizedAttribute }), "Je potřeba v projektu -> Texty -> Enums doplnit text");
                    // Falls back to the resource key so the caller still gets non-null, readable
                    // text.
                    localizedText = localizedAttribute;
                }

                return localizedText;
            }

            //Search for a Description Attribute in the Attributes Collection
            object[] attributes = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
            DescriptionAttribute descriptionAttribute = (DescriptionAttribute)attributes?.FirstOrDefault();

            //If we found one, let the user know.
            if (descriptionAttribute != null)
            {
                return descriptionAttribute.Description;
            }

            //If we didn't find a Description Attribute, all we can do is return the default
            //  Enumeration Display for the value
            return enumerationValue.ToString();
        }

        /// <summary>
        /// Return the Description for the given Enumeration.
        /// </summary>
        /// <param name="enumerationValue">The Enumeration to check.</param>
        public static string ToDescriptionString(this Enum enumerationValue)
        {
            return enumerationValue.GetDescription();
        }
    }

    public static class EnumHelper<T> where T : struct, IConvertible
    {
        public static T GetEnumFromString(string input, T? defaultValue = null)
        {
            if (!typeof(T).IsEnum)
            {
                // The runtime check is needed because the constraint also lets non-enum structs
                // such as int through.
                throw new Exception(string.Format("{0} is not an enumerated type.", 0, typeof(T).Name));
            }
            T result;
            // Case-insensitive; numeric strings also parse, even when they match no defined
            // member.
            if (Enum.TryParse(input, true, out result))
            {
                return result;
            }
            // Any default that is supplied wins over throwing, so a null default means invalid
            // input throws.
            if (defaultValue.HasValue)
            {
                return defaultValue.Value;
            }
            throw new Exception("Failed case-insensitive match for '" + input + "' in enumeration " + typeof(T).Name + ".");
        }

        public static System.Collections.Generic.IEnumerable<T> GetValues()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
