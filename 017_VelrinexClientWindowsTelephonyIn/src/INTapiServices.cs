/*
 * Declares the conversion of a phone number into international format.
 */
namespace Velrinex.Client.Windows.TelephonyIntegration;

public interface INTapiServices
{
    string NumberToInternational(string numberToConvert);
}
