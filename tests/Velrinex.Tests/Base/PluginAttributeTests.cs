using System.Reflection;
using PluginAttribute;
using Velrinex.Client.Common.IO;
using Xunit;

namespace Velrinex.Tests.Base
{
    public class PluginAttributeTests
    {
        [Fact]
        public void PluginInterfaceNamesItsReturnTypes()
        {
            // nameof keeps these lookups in step with renames. A missing attribute gives null and
            // fails the asserts below.
            var length = typeof(IFileInfo).GetProperty(nameof(IFileInfo.Length)).GetCustomAttribute<ReturnTypeAttribute>();
            var remove = typeof(IFile).GetMethod(nameof(IFile.Remove)).GetCustomAttribute<ImportInterfaceMethodAttribute>();

            Assert.Equal(typeof(long), length.Type);
            Assert.NotNull(remove);
        }
    }
}
