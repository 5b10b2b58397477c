/*
 * Numbers each parser in creation order through a static counter and declares the full and fast
 * serialization that every parser provides.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.Base
{
    using Velrinex.Client.Common.Utils;

    public abstract class ConcreteParserBase : NotifyPropertyChanged
    {
        private static long instanceCounter;

        private long instanceCount;

        protected ConcreteParserBase()
        {
            instanceCounter++;
            // The first instance gets 1, the next gets 2, and so on.
            InstanceCount = instanceCounter;
        }

        public long InstanceCount
        {
            get => instanceCount;
            private set
            {
                if (instanceCount == value)
                {
                    return;
                }

                instanceCount = value;
            }
        }

        public abstract string Serialize();

        public abstract string SerializeFast();
    }
}
