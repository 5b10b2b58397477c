/*
 * Gives a parser a root of type TWrapper, which it either parses from text or receives ready-made.
 * Serialize and ToString read that root. DeepCopy builds a new instance of the runtime type from
 * the serialized text, relying on the derived type's constructors.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.Base
{
    using System;
    using Velrinex.Client.Common.Logging;
    using Velrinex.Client.Common.Parsing.Dependencies;
    using Velrinex.Client.Common.Utils.Helpers;

    public abstract class ConcreteParserBase<TWrapper> : ConcreteParserBase
        where TWrapper : class
    {
        private TWrapper rootWrapper;

        protected ConcreteParserBase()
        {
        }

        /// <summary>
        /// Parse here is the derived override, and it runs before the derived constructor body
        /// does.
        /// </summary>
        protected ConcreteParserBase(string text) => Root = Parse(text);

        protected ConcreteParserBase(TWrapper root) => Root = root;

        public virtual TWrapper Root
        {
            get => rootWrapper;
            protected set => rootWrapper = value;
        }

        /// <summary>
        /// A null root serializes as an empty string.
        /// </summary>
        public override string Serialize() => Root?.ToString() ?? string.Empty;

        public override string SerializeFast() => Serialize();

        /// <summary>
        /// Example: for a type with a string constructor, the compact text is handed straight to
        /// that constructor. Otherwise the text is parsed again and the new root goes to a TWrapper
        /// constructor.
        /// </summary>
        public ConcreteParserBase<TWrapper> DeepCopy()
        {
            var type = GetType();
            var serialized = SerializeFast();
            if (ParsingHelpers.GetConstructor(type, typeof(string)) != null)
            {
                return (ConcreteParserBase<TWrapper>) Activator.CreateInstance(type, serialized);
            }

            var parsed = Parse(serialized);
            if (ParsingHelpers.GetConstructor(type, typeof(TWrapper)) != null)
            {
                return (ConcreteParserBase<TWrapper>) Activator.CreateInstance(type, parsed);
            }

            // Reached when the type has neither a string nor a TWrapper constructor, so no copy
            // can be made.
            throw Log.Fatal(this,
                new MissingMemberException(nameof(type).Formatted(type.FullName)));
        }

        public T DeepCopy<T>(T thisInstance) where T : ConcreteParserBase<TWrapper> => (T) DeepCopy();

        protected abstract TWrapper Parse(string text);

        public override string ToString() =>
            $"{GetType().Name}[InstanceCount: {InstanceCount}], Text: {Serialize()}";
    }
}
