/*
 * Holds a report's name, the VelrinexBIObject that serves as its executor, and its print design as
 * plain settable properties.
 */
namespace Velrinex.Client.Windows.Controls
{
    public class ReportObject
    {
        private string _Name;
        public string Name
        {
            get => _Name;
            // Each setter here only stores the value and raises no change notification, so a
            // binding to this object will not see later changes.
            set
            {
                _Name = value;
                
            }
        }

        private VelrinexBIObject _Executor;
        public VelrinexBIObject Executor
        {
            get => _Executor;
            set
            {
                _Executor = value;
                
            }
        }
        private string _PrintDesign;
        public string PrintDesign
        {
            get => _PrintDesign;
            set
            {
                _PrintDesign = value;
                
            }
        }
    }
}
