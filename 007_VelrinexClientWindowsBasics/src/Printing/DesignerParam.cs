/*
 * Holds the type and an optional description for one designer parameter.
 */
namespace Velrinex.Client.Windows.Basics.Printing
{
    public class DesignerParam
    {


        public DesignerParam()
        {
        }

        public ParamType Type { get; set; }
        
        public string Description { get; set; }
    }
}
