/*
 * Exposes CodeDOM compiler results through ICompilerResults, either as a new empty result over a
 * set of temporary files or as a wrapper around results a provider produced.
 */
using Velrinex.Client.Common.IO.Compiler;
using System.CodeDom.Compiler;

namespace Velrinex.Client.Windows.IO.Compiler
{
    public class CompilerResultsDesktop : ICompilerResults
    {
        private readonly System.CodeDom.Compiler.CompilerResults _compilerResults;

        public CompilerResultsDesktop(TempFileCollection tempFiles)
        {
            _compilerResults = new System.CodeDom.Compiler.CompilerResults(tempFiles);
        }

        public CompilerResultsDesktop(System.CodeDom.Compiler.CompilerResults compilerResults)
        {
            _compilerResults = compilerResults;
        }



        public System.Reflection.Assembly CompiledAssembly
        {
            get { return _compilerResults.CompiledAssembly; }
            set { _compilerResults.CompiledAssembly = value; }
        }

        public ICompilerErrorCollection Errors
        {
            // A new wrapper is built on each read, but all of them share the one underlying
            // collection, so changes show through every copy.
            get { return new CompilerErrorCollection(_compilerResults.Errors); }
        }
    }
}
