// Replacement for the translation layer (see Garvatec.Muni.Rua.Localization.csproj): it keeps the
// UI language and makes it the UI culture of the process, so that resources are read in it.
using System.Globalization;

namespace Garvatec.Muni.Rua.Localization
{
    public class TranslationManager
    {
        CultureInfo uiLanguage = CultureInfo.CurrentUICulture;

        public static TranslationManager Instance { get; } = new TranslationManager();

        public CultureInfo UILanguage
        {
            get => uiLanguage;
            set
            {
                uiLanguage = value;
                CultureInfo.CurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
            }
        }
    }
}
