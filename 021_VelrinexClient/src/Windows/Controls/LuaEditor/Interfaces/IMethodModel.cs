/*
 * Method description holding a name and a list of ParameterModel entries. It can be converted into
 * an Actipro SyntaxEditor CompletionItem for IntelliPrompt completion lists.
 */
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using System.Collections.Generic;
using Velrinex.Client.Windows.Controls.LuaEditor.Models;

namespace Velrinex.Client.Windows.Controls.LuaEditor.Interfaces
{
    public interface IMethodModel
    {
        string Name { get; }
        IEnumerable<ParameterModel> Parameters { get; }

        CompletionItem ToCompletionItem();
    }
}
