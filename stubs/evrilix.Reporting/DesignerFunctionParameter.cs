// Stand-in for the report engine (see evrilix.Reporting.csproj): one parameter of a function
// that the program adds to the report designer.
namespace evrilix.Reporting
{
    public class DesignerFunctionParameter
    {
        public DesignerFunctionParameter(LlParamType type)
        {
            Type = type;
        }

        public LlParamType Type { get; }

        public string Description { get; set; }
    }
}
