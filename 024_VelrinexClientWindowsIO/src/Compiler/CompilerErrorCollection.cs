/*
 * Exposes a CodeDOM error collection through ICompilerErrorCollection, converting entries between
 * the CodeDOM error type and the ICompilerError wrapper on each indexer access.
 */
using Velrinex.Client.Common.IO.Compiler;
using System.CodeDom.Compiler;

namespace Velrinex.Client.Windows.IO.Compiler
{
    public class CompilerErrorCollection : ICompilerErrorCollection
    {
        private readonly System.CodeDom.Compiler.CompilerErrorCollection _compilerErrorCollection;

        public CompilerErrorCollection(System.CodeDom.Compiler.CompilerErrorCollection compilerErrorCollection)
        {
            _compilerErrorCollection = compilerErrorCollection;
        }

        public bool HasErrors
        {
            get { return _compilerErrorCollection.HasErrors; }
        }

        public ICompilerError this[int index]
        {
            // Each read builds a fresh wrapper over the same underlying error.
            get { return new CompilerErrorDesktop(_compilerErrorCollection[index]); }
            // Unwraps the stored error; a value that isn't a CompilerError is stored as null.
            set { _compilerErrorCollection[index] = value.CompilerError as CompilerError; }
        }
    }
}
