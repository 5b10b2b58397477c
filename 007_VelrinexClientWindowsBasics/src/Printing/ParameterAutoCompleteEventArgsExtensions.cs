/*
 * Builds a new ParamAutoCompleteEventArgs from a library auto-complete event by transferring its
 * parameter index and value source.
 */
using evrilix.Reporting;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public static class ParameterAutoCompleteEventArgsExtensions
    {
        /// <summary>
        /// Only ParamIndex and Source are transferred; other members stay as the parameterless
        /// constructor sets them.
        /// </summary>
        public static ParamAutoCompleteEventArgs ToParamAutoCompleteEventArgs(
            this evrilix.Reporting.ParameterAutoCompleteEventArgs args)
        {
            var myParamAutoCompleteEventArgs = new ParamAutoCompleteEventArgs();

            myParamAutoCompleteEventArgs.ParameterIndex =
                args.ParamIndex;

            myParamAutoCompleteEventArgs.Values = args.Source;
            return myParamAutoCompleteEventArgs;
        }
    }
}
