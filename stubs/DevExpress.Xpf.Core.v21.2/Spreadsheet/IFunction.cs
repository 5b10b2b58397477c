// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a function that a
// spreadsheet formula can call; the sheet evaluates it with the values of its arguments.
using System.Collections.Generic;
using System.Globalization;

namespace DevExpress.Spreadsheet.Functions
{
    public interface IFunction
    {
        string Name { get; }

        ParameterInfo[] Parameters { get; }

        ParameterType ReturnType { get; }

        bool Volatile { get; }

        ParameterValue Evaluate(IList<ParameterValue> parameters, EvaluationContext context);

        string GetName(CultureInfo culture);
    }
}
