/*
 * Derives from the CodeDOM CompilerParameters so the inner provider can use it directly, while its
 * properties satisfy ICompilerParameters by forwarding to the base class.
 */
using Velrinex.Client.Common.IO.Compiler;
using System;
using System.CodeDom.Compiler;
using Velrinex.Client.Common.PluginAttribute;
namespace Velrinex.Client.Windows.IO.Compiler
{
    [UsedByPlugins()]
    public class CompilerParametersDesktop : CompilerParameters, ICompilerParameters
    {
        public ICompilerParameters CreateInstance()
        {
            // Returns a separate object each call, not this one.
            return new CompilerParametersDesktop();
        }

        public Boolean GenerateExecutable
        {
            get { return base.GenerateExecutable; }
            set { base.GenerateExecutable = value; }
        }

        public Boolean GenerateInMemory
        {
            get { return base.GenerateInMemory; }
            set { base.GenerateInMemory = value; }
        }
    }
}
