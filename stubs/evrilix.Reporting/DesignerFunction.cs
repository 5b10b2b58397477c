// Stand-in for the report engine (see evrilix.Reporting.csproj): a function the program
// adds to the designer: its name, help, parameters and the handlers that complete and evaluate it.
using System;

namespace evrilix.Reporting
{
    public class DesignerFunction
    {
        public event EventHandler<ParameterAutoCompleteEventArgs> ParameterAutoComplete;

        public event EventHandler<EvaluateFunctionEventArgs> EvaluateFunction;

        public string FunctionName { get; set; }

        public string Description { get; set; }

        public string GroupName { get; set; }

        public bool Visible { get; set; }

        public int MinimalParameters { get; set; }

        public int MaximumParameters { get; set; }

        public bool NonDeterministic { get; set; }

        public LlParamType ResultType { get; set; }

        public DesignerFunctionParameter Parameter1 { get; set; }

        public DesignerFunctionParameter Parameter2 { get; set; }

        public DesignerFunctionParameter Parameter3 { get; set; }

        public DesignerFunctionParameter Parameter4 { get; set; }
    }
}
