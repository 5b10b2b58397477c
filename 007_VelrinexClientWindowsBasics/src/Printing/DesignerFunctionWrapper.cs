/*
 * Settable description of a designer function: its name, group, description, visibility, minimum
 * and maximum parameter counts, result type, up to four DesignerParam slots, and delegates for
 * auto-completion and evaluation.
 */
using System;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public class DesignerFunctionWrapper
    {

        public DesignerFunctionWrapper() { 

        }


        public string Description { get; set; }
        public string FunctionName { get; set; }
        public string GroupName { get; set; }
        public bool IsConstantForConstantData { get; set; }
        public int MaximumParameters { get; set; }
        public int MinimalParameters { get; set; }
        public bool Visible { get; set; }
        public ParamType ResultType { get; set; }

        public DesignerParam Parameter1 { get; set; }
        public DesignerParam Parameter2 { get; set; }
        public DesignerParam Parameter3 { get; set; }
        public DesignerParam Parameter4 { get; set; }


        /// <summary>
        /// These callbacks are only stored here and are never invoked, and both stay null unless a
        /// caller assigns them.
        /// </summary>
        public Action<object, ParamAutoCompleteEventArgs> AutoComplete { get; set;  }
        public Action<object, EvaluateArgs> Evaluate { get; set; }
    }

}
