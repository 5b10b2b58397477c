/*
 * Property description with a name, convertible into an IntelliPrompt CompletionItem.
 */
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;

namespace Velrinex.Client.Windows.Controls.LuaEditor.Interfaces
{
    public interface IPropertyModel
    {
        string Name { get; }

        CompletionItem ToCompletionItem();
    }
}
