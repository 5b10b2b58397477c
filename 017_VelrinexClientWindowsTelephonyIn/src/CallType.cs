/*
 * One call category: an id string, a code and display names in two languages.
 */
namespace Velrinex.Client.Windows.TelephonyIntegration;

public class CallType
{
	public CallType(string guid, string code, string name, string nameEn)
	{
		Id = guid;
		Code = code;
		Name = name;
		NameEn = nameEn;
	}

	public string Id { get; set; }
	public string Code { get; set; }
	public string Name { get; set; }
	public string NameEn { get; set; }
}
