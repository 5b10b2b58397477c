using PluginAttribute;

namespace Velrinex.Client.Common.IO.Compiler
{
  /// <summary>
  /// Impelemnts <see cref="System.CodeDom.Compiler.CompilerError"/>
  /// </summary>
  public interface ICompilerError
  {
    /// <summary>
    /// Gets the error number.
    /// </summary>
    [ReturnType(typeof(string))]
    string ErrorNumber { get; }

    /// <summary>
    /// Gets the error text.
    /// </summary>
    [ReturnType(typeof(string))]
    string ErrorText { get; }

    /// <summary>
    /// Gets or Sets the CompilerError
    /// </summary>
    object CompilerError { get; set; }
  }
}
