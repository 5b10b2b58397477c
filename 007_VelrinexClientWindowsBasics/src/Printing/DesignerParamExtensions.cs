/*
 * Converts a DesignerParam into the reporting library's DesignerFunctionParameter, with
 * ToLlParamType mapping the parameter type.
 */
using System;
using evrilix.Reporting;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public static class DesignerParamExtensions
    {
        public static DesignerFunctionParameter ToLlDesignerParam(this DesignerParam param) { 
            DesignerFunctionParameter toDesignerParam = new DesignerFunctionParameter(param.Type.ToLlParamType());
            // A null, empty or whitespace description is skipped, so the new parameter keeps its
            // constructor default.
            if (!String.IsNullOrWhiteSpace(param.Description))
            {
                toDesignerParam.Description = param.Description;
            }
            return toDesignerParam;
        }
    }
}
