using System.Reflection;
using PluginAttribute;

namespace Velrinex.Client.Common.IO.Compiler
{
  /// <summary>
  /// Impelents <see cref="System.CodeDom.Compiler.CompilerResults"/>
  /// </summary>
  public interface ICompilerResults
  {
    /// <summary>
    /// The compiled assembly.
    /// </summary>
    [ReturnType(typeof(Assembly))]
    Assembly CompiledAssembly { get; set; }

    /// <summary>
    /// Gets the <see cref="ICompilerErrorCollection"/> of Errors.
    /// </summary>
    [ReturnType(typeof(ICompilerErrorCollection))]
    ICompilerErrorCollection Errors { get; }

  }
}
