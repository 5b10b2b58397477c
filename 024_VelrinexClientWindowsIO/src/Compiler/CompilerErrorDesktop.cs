/*
 * Wraps a CodeDOM CompilerError behind ICompilerError. The wrapped error supplies the number and
 * text when present; otherwise the values inherited from the base class are used.
 */
using Velrinex.Client.Common.IO.Compiler;
using System.CodeDom.Compiler;

namespace Velrinex.Client.Windows.IO.Compiler
{
    public class CompilerErrorDesktop : CompilerError, ICompilerError
    {
        private CompilerError _compilerError;

        public CompilerErrorDesktop(CompilerError compilerError)
        {
            _compilerError = compilerError;
        }
        public object CompilerError
        {
            get { return _compilerError; }
            // A value that isn't a CompilerError leaves this null, so the interface properties
            // fall back to the inherited values.
            set { _compilerError = value as CompilerError; }
        }



        string ICompilerError.ErrorNumber
        {
            get { return _compilerError != null ? _compilerError.ErrorNumber : this.ErrorNumber; }
        }

        string ICompilerError.ErrorText
        {
            get { return _compilerError != null ? _compilerError.ErrorText : this.ErrorText; }
        }
    }
}
