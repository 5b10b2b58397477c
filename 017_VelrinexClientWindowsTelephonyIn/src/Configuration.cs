/*
 * Holds an Active flag and the TapiLine key that NTapi.InitTapiLine matches against line keys; the
 * defaults are false and an empty string.
 */
namespace Velrinex.Client.Windows.TelephonyIntegration;

public class Configuration
{
	public bool Active { get; set; }
	public string TapiLine { get; set; }

	public Configuration()
	{
		Active = false;
		TapiLine = string.Empty;
	}

	public Configuration(bool active, string tapiLine)
	{
		Active = active;
		TapiLine = tapiLine;
	}
}
