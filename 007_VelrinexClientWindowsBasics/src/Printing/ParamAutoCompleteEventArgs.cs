/*
 * Subclass of AutoCompleteArgs that adds nothing; ToParamAutoCompleteEventArgs returns this type.
 */
using System.Runtime.CompilerServices;
using evrilix.Reporting;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public class ParamAutoCompleteEventArgs : AutoCompleteArgs
    {
    }
}
