/*
 * When Enabled is set and the UI language is Klingon, writable string properties whose names
 * contain "label" get fake-localized text right after JSON deserialization. SetAsDefault makes
 * JsonConvert's default settings use this resolver, and each object contract it builds checks
 * these conditions once, when it is created.
 */
using System.Linq;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Utils.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Runtime.Serialization;
using System.Reflection;

namespace Velrinex.Client.Common.App
{
    public class FakeLocalizerContractResolver : DefaultContractResolver
    {
        public static bool Enabled = false;

        public static void SetAsDefault()
        {
            // The factory runs whenever default settings are requested, so each call hands out a
            // new resolver instance.
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings { ContractResolver = new FakeLocalizerContractResolver() };
        }


        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            var contract = base.CreateObjectContract(objectType);
            if (App.Instance.Settings != null && App.Instance.Settings.UILanguage == LanguageHelper.Klingon && Enabled)
            {
                contract.OnDeserializedCallbacks.Add(FakeLocalizeProperties);
            }
            return contract;
        }

        private void FakeLocalizeProperties(object target, StreamingContext context)
        {
            foreach (var item in target.GetType().GetRuntimeProperties())
            {
                if (item.PropertyType != typeof(string))
                {
                    continue;
                }

                // Lowercasing makes the match case-insensitive, so "Label", "SubLabel" and
                // "labelText" all qualify.
                if (!item.Name.ToLower().Contains("label"))
                {
                    continue;
                }

                if (!item.CanWrite)
                {
                    continue;
                }

                var value = item.GetValue(target, null) as string;

                // Null values are skipped, and placeholder keys stay unchanged because
                // App.GetServerLocalizedText resolves those.
                if (value != null)
                {
                    if (LocalizationHelper.IsPlaceHolderText(value))
                    {
                        continue;
                    }

                    item.SetValue(target, LocalizationHelper.FakeLocalize(value));
                }
            }
        }
    }
}
