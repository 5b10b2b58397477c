using System;

namespace Velrinex.Client.Windows.ControlsV2.Annotations
{
    /// <summary>
    /// Describes the dependency between the input and the output of the marked method.
    /// </summary>
    /// <example><code>
    /// [ContractAnnotation("obj:null => halt")] public void Foo(object obj) { if (obj == null) throw new ArgumentException(); }
    /// public void Test() {
    ///   Foo(null);  // Warning: Possible 'System.ArgumentException'
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
    public sealed class ContractAnnotationAttribute : Attribute
    {
        /// <param name="contract">Describe the pre- and post-conditions for the method</param>
        /// <param name="forceFullStates">Force evaluation on all states when invoked</param>
        public ContractAnnotationAttribute([NotNull] string contract, bool forceFullStates)
        {
            // The contract text, such as "obj:null => halt", is stored as given. It is not parsed
            // or checked here.
            Contract = contract;
            ForceFullStates = forceFullStates;
        }

        /// <summary>
        /// Shortcut for <see cref="ContractAnnotationAttribute(string, bool)">ContractAnnotation(contract, false)</see>
        /// </summary>
        public ContractAnnotationAttribute([NotNull] string contract)
        : this(contract, false)
        {
        }

        public string Contract { get; private set; }
        /// <summary>
        /// This is false unless the two-argument constructor is given true.
        /// </summary>
        public bool ForceFullStates { get; private set; }
    }
}
