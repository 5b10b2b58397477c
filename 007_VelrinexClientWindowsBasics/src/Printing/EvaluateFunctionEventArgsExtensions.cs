using System.Windows;
using evrilix.Reporting;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public static class EvaluateFunctionEventArgsExtensions
    {
        /// <summary>
        /// Copies the engine's arguments field by field so client code does not depend on evrilix
        /// types.
        /// </summary>
        public static EvaluateArgs ToEvaluateArgs(this EvaluateFunctionEventArgs args) { 
            var newArgs = new EvaluateArgs();
            newArgs.DecimalPositions = args.DecimalPositions;
            newArgs.Parameter1 = args.Parameter1;
            newArgs.Parameter2 = args.Parameter2;
            newArgs.Parameter3 = args.Parameter3;
            newArgs.Parameter4 = args.Parameter4;
            newArgs.Parameters = args.Parameters;
            // ResultType is the only field converted; the others are assigned as they stand.
            newArgs.ResultType = args.ResultType.ToParamType();
            newArgs.ResultValue = args.ResultValue;
            return newArgs;
        }
    }
}
