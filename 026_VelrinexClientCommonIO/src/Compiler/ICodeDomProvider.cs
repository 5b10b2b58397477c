using PluginAttribute;

namespace Velrinex.Client.Common.IO.Compiler
{
  /// <summary>
  /// Implements the <see cref="System.CodeDom.Compiler.CodeDomProvider"/>
  /// </summary>
  public interface ICodeDomProvider
  {
    /// <summary>
    /// Creates a instance of <see cref="ICodeDomProvider"/>
    /// </summary>
    /// <param name="language">The language.</param>
    /// <returns>ICodeDomProvider</returns>
    [ReturnType(typeof(ICodeDomProvider))]
    ICodeDomProvider CreateInstance([ForceImportName("language")]string language);
    
    /// <summary>
    /// Compiles an assembly based on the specified implemetation of <see cref="ICompilerParameters"/>
    /// </summary>
    /// <param name="parameters">The compiler parameters.</param>
    /// <param name="additionalParameters">Additional parameters.</param>
    /// <returns>ICompilerResults</returns>
    [ReturnType(typeof(ICompilerResults))]
    ICompilerResults CompileAssemblyFromSource(ICompilerParameters parameters, 
      params string[] additionalParameters);
  }
}
