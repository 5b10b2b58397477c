/*
 * Wraps a default variable value, defaulting to Today, and labels it with the enum member's own
 * name, so Today displays as "Today". The implicit conversion lets an enum value stand where this
 * wrapper is expected.
 */
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
    public class DefaultVariableValueWrapper : EnumerableWrapper<DefaultVariableValue>
    {
        public DefaultVariableValueWrapper ()
        {
            this.Type = DefaultVariableValue.Today;
        }

        public DefaultVariableValueWrapper(DefaultVariableValue type)
        {
            this.Type = type;
        }

        public override string ToString() {
            return this.Type.ToString ();
        }

        public static implicit operator DefaultVariableValueWrapper (DefaultVariableValue type) 
        { 
            return new DefaultVariableValueWrapper () {
                Type = type
            };
        }
    }
}
