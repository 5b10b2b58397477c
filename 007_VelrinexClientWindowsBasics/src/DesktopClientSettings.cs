/*
 * Holds the client's UI language and keeps the translation manager's culture in step with it,
 * starting from the helper's default language at construction.
 */
using System;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.Basics
{
    public class DesktopClientSettings : IClientSettings
    {
        public DesktopClientSettings()
        {
            UILanguage = LanguageHelper.DefaultLanguage;
        }

        #region IClientSettings Members
        private Language mUILanguage;
        public Language UILanguage
        {
            get { return mUILanguage; }
            set
            {
                // The field is set before the culture is pushed, so the getter reports the new
                // language even if the translation update throws.
                mUILanguage = value;
                try
                {
                    Garvatec.Muni.Rua.Localization.TranslationManager.Instance.UILanguage =
                        value.GetCulture();
                }
                catch(Exception)
                {
                    Garvatec.Muni.Rua.Localization.TranslationManager.Instance.UILanguage =
                        value.GetCulture();
                }
            }
        }

        #endregion
    }
}
