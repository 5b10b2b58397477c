/*
 * Wraps one reflected method, keeping its name, return type name and parameter list for completion
 * entries and display.
 */
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using Velrinex.Client.Windows.Controls.LuaEditor.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Velrinex.Client.Windows.Controls.LuaEditor.Models
{
    public class MethodModel : IMethodModel
    {
        readonly MethodInfo _methodInfo;
        private string returnType;
        private readonly string name;
        private readonly IEnumerable<ParameterModel> parameters;

        public MethodModel(MethodInfo methodInfo)
        {
            _methodInfo = methodInfo;
            ReturnType = _methodInfo.ReturnType.Name;
            name = _methodInfo.Name;

            var ps = _methodInfo.GetParameters();
            // This is a deferred projection, so each enumeration of Parameters makes new
            // ParameterModel objects. The short Name gives Int32 rather than System.Int32, and a
            // by-ref int reads Int32&.
            parameters = ps.Select(p => new ParameterModel { Type = p.ParameterType.Name, Name = p.Name });
        }

        public string Name
        {
            get => name;
        }

        public IEnumerable<ParameterModel> Parameters => parameters;

        public string ReturnType { get => returnType; private set => returnType = value; }

        public CompletionItem ToCompletionItem()
        {
            // The label is only the name, so overloads of one method become separate items with
            // identical text.
            return new CompletionItem($"{Name}", new CommonImageSourceProvider(CommonImageKind.Method));
        }

        public override string ToString()
        {
            // Gives the full reflection signature with return and parameter types, unlike the
            // name-only completion label.
            return _methodInfo.ToString();
        }
    }
}
