/*
 * Keeps only a reflected property's name and turns it into a completion entry with the property
 * icon.
 */
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using Velrinex.Client.Windows.Controls.LuaEditor.Interfaces;
using System.Reflection;

namespace Velrinex.Client.Windows.Controls.LuaEditor.Models
{
    public class PropertyModel : IPropertyModel
    {
        private readonly string name;

        public PropertyModel(PropertyInfo propertyInfo)
        {
            // The PropertyInfo itself is not kept, so the property's type and accessors are not
            // available afterwards.
            name = propertyInfo.Name;
        }

        public string Name => name;

        public CompletionItem ToCompletionItem()
        {
            return new CompletionItem($"{Name}", new CommonImageSourceProvider(CommonImageKind.Property));
        }
    }
}
