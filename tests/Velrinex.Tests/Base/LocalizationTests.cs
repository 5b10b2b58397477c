using System.Globalization;
using Velrinex.Client.Common.Localization;
using Xunit;

namespace Velrinex.Tests.Base
{
    public class LocalizationTests
    {
        [Fact]
        public void ResourceIsReadInTheCultureThatIsSet()
        {
            try
            {
                // The static culture is switched, so the finally block must restore it; otherwise
                // later tests would read German.
                ClientResources.Culture = CultureInfo.GetCultureInfo("en");
                Assert.Equal("Delete", ClientResources.Global__miDelete_Header);
                ClientResources.Culture = CultureInfo.GetCultureInfo("de");
                Assert.Equal("Löschen", ClientResources.Global__miDelete_Header);
                // The helper lookup by key follows the same culture as the typed property.
                Assert.Equal("Löschen", LocalizationHelper.GetString("Global__miDelete_Header"));
            }
            finally
            {
                ClientResources.Culture = null;
            }
        }

        [Fact]
        public void UnknownGlobalKeyIsShownDecorated()
        {
            // An unknown key comes back as "$global." plus the key, not as an empty string or an
            // exception.
            Assert.Equal("$global.noSuchKey", LocalizationHelper.GetStringFromGlobal("noSuchKey"));
        }
    }
}
