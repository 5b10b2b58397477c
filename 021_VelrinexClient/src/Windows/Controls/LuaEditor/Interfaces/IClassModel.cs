/*
 * Describes a class for the Lua editor: public instance and static methods and properties as model
 * collections, the namespace and name, plus a settable LinkName and Comment.
 */
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using System.Collections.Generic;

namespace Velrinex.Client.Windows.Controls.LuaEditor.Interfaces
{
    public interface IClassModel
    {
        IEnumerable<IMethodModel> PublicMethods { get; }
        IEnumerable<IMethodModel> PublicStaticMethods { get; }

        IEnumerable<IPropertyModel> PublicProperties { get; }
        IEnumerable<IPropertyModel> PublicStaticProperties { get; }

        string Namespace { get; }
        string Name { get; }

        string LinkName { get; set; }
        string Comment { get; set; }
    }
}
