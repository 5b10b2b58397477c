using PluginAttribute;

namespace Velrinex.Client.Common.IO.Compiler
{
  /// <summary>
  /// Implements <see cref="System.CodeDom.Compiler.CompilerParameters"/>
  /// </summary>
  public interface ICompilerParameters
  {
    /// <summary>
    /// Gets or sets a value indicating whether the compiler is to
    /// generate an executable. 
    /// </summary>
    [ReturnType(typeof(bool))]
    bool GenerateExecutable { get; set; }

    /// <summary>
    /// Gets or sets a value indicating if the compiler should
    /// generate a memory assembly
    /// </summary>
    [ReturnType(typeof(bool))]
    bool GenerateInMemory { get; set; }

    /// <summary>
    /// Creates a new instance of <see cref="ICompilerParameters"/>
    /// </summary>
    /// <returns>ICompilerParameters</returns>
    [ReturnType(typeof(ICompilerParameters))]
    ICompilerParameters CreateInstance();
  }
}
