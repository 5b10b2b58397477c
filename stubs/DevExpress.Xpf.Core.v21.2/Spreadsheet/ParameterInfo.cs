// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the kind of one
// argument of a spreadsheet function and whether it must be given.
namespace DevExpress.Spreadsheet.Functions
{
    public class ParameterInfo
    {
        public ParameterInfo(ParameterType type, ParameterAttributes attributes)
        {
            Type = type;
            Attributes = attributes;
        }

        public ParameterType Type { get; }

        public ParameterAttributes Attributes { get; }
    }
}
