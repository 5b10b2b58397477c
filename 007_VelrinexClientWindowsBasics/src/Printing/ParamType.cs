/*
 * Enum of seven parameter kinds, numbered 0 to 6, with All as 0.
 */
namespace Velrinex.Client.Windows.Basics.Printing;

public enum ParamType
{
	All = 0,
	Barcode = 1,
	Bool = 2,
	Date = 3,
	Double = 4,
	Drawing = 5,
	String = 6
}
