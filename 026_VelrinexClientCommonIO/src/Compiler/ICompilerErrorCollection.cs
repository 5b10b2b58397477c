using PluginAttribute;

namespace Velrinex.Client.Common.IO.Compiler
{
  /// <summary>
  /// Implements <see cref="System.CodeDom.Compiler.CompilerErrorCollection"/>
  /// </summary>
  public interface ICompilerErrorCollection
  {
    /// <summary>
    /// Gets a value indicating whether this <see cref="System.CodeDom.Compiler.CompilerErrorCollection"/> have errors.
    /// </summary>
    /// <value><c>true</c> if has errors; otherwise, <c>false</c>.</value>
    [ReturnType(typeof(bool))]
    bool HasErrors { get; }

    /// <summary>
    /// Gets or sets the <see cref="ICompilerError"/>  at the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    [ReturnType(typeof(ICompilerError))]
    ICompilerError this[int index] { get; set; }

  }
}
