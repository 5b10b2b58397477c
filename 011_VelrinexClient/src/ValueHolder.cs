namespace Velrinex.Client
{
    /// <summary>
    /// Holds one value for a list that shows it as text (the server box's entry for a server not
    /// saved yet).
    /// </summary>
    public class ValueHolder<T>
    {
        public ValueHolder(T value)
        {
            Value = value;
        }

        public T Value { get; set; }

        public override string ToString()
        {
            return Value?.ToString() ?? string.Empty;
        }
    }
}
