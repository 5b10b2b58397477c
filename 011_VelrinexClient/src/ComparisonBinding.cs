using System.Windows.Controls;
using System.Windows.Data;

namespace Velrinex.Client
{
    public enum ComparisonOperators
    {
        EQ,
        GT,
        GTE,
        LT,
        LTE
    }

    public partial class ComparisonBinding : Binding
    {
        /// <summary>
        /// XAML needs a parameterless constructor; this one defaults the operator to EQ and passes
        /// null for the other two arguments.
        /// </summary>
        public ComparisonBinding() : this(null, ComparisonOperators.EQ, null)
        {
        }

        /// <summary>
        /// Binds to the path and converts the value through a ComparisonConverter that compares it
        /// with the comparand.
        /// </summary>
        public ComparisonBinding(string path, ComparisonOperators comparisonOperator, object comparand) : base(path)
        {
            Operator = comparisonOperator;
            Comparand = comparand;
            Converter = new ComparisonConverter(this);
        }

        public ComparisonOperators Operator { get; set; }
        public object Comparand { get; set; }
    }
}
