/*
 * Adapts the .NET CodeDOM compiler to the ICodeDomProvider interface by delegating to an inner
 * provider chosen by language. Callers call CreateInstance first, then pass a
 * CompilerParametersDesktop and source strings to CompileAssemblyFromSource, which wraps the
 * outcome in CompilerResultsDesktop.
 */
using System;
using Velrinex.Client.Common.IO.Compiler;
using Velrinex.Client.Common.PluginAttribute;
namespace Velrinex.Client.Windows.IO.Compiler;
[UsedByPlugins ]
public class CodeDomProviderDesktop : System.CodeDom.Compiler.CodeDomProvider, ICodeDomProvider
{
    /// <summary>
    /// Stays null until CreateInstance runs, so every other member needs that call first.
    /// </summary>
    private System.CodeDom.Compiler.CodeDomProvider _innerCodeDomProvider;

    public ICompilerResults CompileAssemblyFromSource(ICompilerParameters parameters, params String[] additionalParameters)
    {
        // Only the desktop type is also a CompilerParameters the inner provider accepts; any other
        // ICompilerParameters yields null.
        var compilerParametersDesktop = parameters as CompilerParametersDesktop;

        if (compilerParametersDesktop != null)
        {
            // The strings reach the inner provider as the source texts to compile.
            return new CompilerResultsDesktop(_innerCodeDomProvider.CompileAssemblyFromSource(compilerParametersDesktop, additionalParameters));
        }
        return null;
    }

    public ICodeDomProvider CreateInstance(String language)
    {
        // Returns this rather than a new object, so a second call changes the language for every
        // holder of this provider.
        _innerCodeDomProvider = System.CodeDom.Compiler.CodeDomProvider.CreateProvider(language);
        return this;
    }

    [Obsolete("Callers should not use the ICodeGenerator interface and should instead use the methods directly on the CodeDomProvider class. Those inheriting from CodeDomProvider must still implement this interface, and should exclude this warning or also obsolete this method.")]
    public override System.CodeDom.Compiler.ICodeGenerator CreateGenerator()
    {
        return _innerCodeDomProvider.CreateGenerator();
    }

    [Obsolete("Callers should not use the ICodeCompiler interface and should instead use the methods directly on the CodeDomProvider class. Those inheriting from CodeDomProvider must still implement this interface, and should exclude this warning or also obsolete this method.")]
    public override System.CodeDom.Compiler.ICodeCompiler CreateCompiler()
    {
        return _innerCodeDomProvider.CreateCompiler();
    }
}
